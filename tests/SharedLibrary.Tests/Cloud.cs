using System;
using SharedLibrary.Product.Services.Clients;
using SharedLibrary.Product.Services.Configuration;

namespace SharedLibrary.Tests
{
    /// <summary>
    /// A started cloud stand-in with the product's client and one user, and a library client
    /// signed in as that user with the stand-in's address as every service URL.
    /// </summary>
    public sealed class Cloud : IDisposable
    {
        public const string Email = "ann@example.com";
        public const string Password = "pa55";

        public readonly CloudServer.CloudServer Server = new CloudServer.CloudServer();
        public readonly string UserId;
        public readonly ServerConfiguration Configuration;
        public readonly LibraryClient Client;

        public Cloud()
        {
            Server.Start();
            Configuration = new ServerConfiguration(Email, Password, Server.BaseUrl, Server.BaseUrl, Server.BaseUrl);
            Server.Sts.AddClient(Configuration.ClientId, null);
            UserId = Server.Sts.AddUser(Email, Password, "Ann");
            Client = new LibraryClient(Configuration, null);
        }

        public void Dispose()
        {
            Server.Dispose();
        }

        /// <summary>
        /// Uploads a small file to storage under the given name.
        /// </summary>
        public ObsaDex.CloudServices.Api.ObsaDexFile Store(string text, string fileName)
        {
            var path = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(path, text);
            return Client.UploadFileToStorageAsync(path, fileName, true).Result;
        }
    }
}
