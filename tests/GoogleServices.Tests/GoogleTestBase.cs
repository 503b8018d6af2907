using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using GoogleServer;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GoogleServices.Tests
{
    /// <summary>
    /// A Google stand-in and a registry root of the test's own, both gone after the test.
    /// </summary>
    public abstract class GoogleTestBase : IDisposable
    {
        protected readonly GoogleStandIn Server = new GoogleStandIn();
        protected readonly string RegRoot = @"Software\GoogleServicesTests\" + Guid.NewGuid().ToString("N");
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        protected string StoredAccessToken
        {
            get { return (string)Registry.GetValue(@"HKEY_CURRENT_USER\" + RegRoot + @"\Google", "AccessToken", null); }
        }

        /// <summary>
        /// Opens the sign-in URL as the browser would and returns where the server sends it back.
        /// </summary>
        protected static string FollowSignIn(string signInUrl)
        {
            var request = (HttpWebRequest)WebRequest.Create(signInUrl);
            request.AllowAutoRedirect = false;
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                return response.Headers["Location"];
            }
        }

        /// <summary>
        /// A file of the given size in a folder of the test's own.
        /// </summary>
        protected string WriteFile(string name, int size)
        {
            var bytes = new byte[size];
            new Random(size).NextBytes(bytes);
            Directory.CreateDirectory(_folder);
            string path = Path.Combine(_folder, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        public void Dispose()
        {
            Server.Dispose();
            Registry.CurrentUser.DeleteSubKeyTree(RegRoot, false);
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        protected class Progress : DrariZo.IProgress, YouTubeV3.IProgress
        {
            public readonly List<double> Reported = new List<double>();
            public bool Cancel;

            public void SetProgress(double dPercent)
            {
                Reported.Add(dPercent);
            }

            public bool GetCanceled()
            {
                return Cancel;
            }
        }
    }
}
