namespace ObsaDex.SelnozoStudio.Editor
{
    using System;
    using System.Configuration;
    using System.Net;
    using System.Net.NetworkInformation;
    using ObsaDex.SelnozoStudio.EditorUI.Interfaces;

    /// <summary>
    /// Reports a connection when a HEAD request to the address in the ConnectionCheckUrl app
    /// setting gets any answer from its server; without that setting, when any network is up.
    /// </summary>
    public class WebRequestConnectionStrategy : IConnectionStrategy
    {
        private const int TimeoutMilliseconds = 5000;

        public bool IsConnectionAvailable()
        {
            string url = ConfigurationManager.AppSettings["ConnectionCheckUrl"];
            if (string.IsNullOrEmpty(url))
            {
                return NetworkInterface.GetIsNetworkAvailable();
            }

            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "HEAD";
                request.Timeout = TimeoutMilliseconds;
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException ex)
            {
                // An error status still came from the server.
                return ex.Response != null;
            }
        }
    }
}
