/*
 * Chooses the activation server base URI from an optional activationserver.xml beside the
 * assembly. The first element named server may hold either an absolute address, which is used as
 * is, or a BaseServer name, which is mapped to a fixed URI. A missing, empty or malformed file, a
 * missing element or an unknown name all fall back to Live.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using ObsaDex.KeyValidation.SystemApis;

namespace ObsaDex.KeyValidation.Validation
{
    public class BaseServerUrlProvider
    {
        private readonly IFileReader _fileReader;

        public BaseServerUrlProvider(IFileReader fileReader)
        {
            _fileReader = fileReader;
        }

        public Uri GetServerUrl()
        {
            var baseServerXml = _fileReader.GetStringIfExists("activationserver.xml");
            var baseServer = BaseServer.Live;
            Uri serverAddress = null;
            if (!string.IsNullOrWhiteSpace(baseServerXml))
            {
                using (var reader = new StringReader(baseServerXml))
                {
                    baseServer = ParseServerFromXml(reader, out serverAddress);
                }
            }
            // An address parsed from the file wins over the named server. For example,
            // <server>Stage</server> yields no absolute URI, so the Stage URI is returned.
            return serverAddress ?? TranslateServerToUri(baseServer);
        }

        private static BaseServer ParseServerFromXml(TextReader reader, out Uri serverAddress)
        {
            serverAddress = null;
            string stringValue;
            try
            {
                // DTDs are refused and no resolver is set, so external entities in the file are
                // never fetched.
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (var xmlReader = XmlReader.Create(reader, settings))
                {
                    var document = XDocument.Load(xmlReader);
                    // First throws InvalidOperationException when no server element exists, and
                    // that is caught below as Live.
                    stringValue = document.Descendants().First(x => x.Name == "server").Value;
                }
            }
            catch (InvalidOperationException)
            {
                return BaseServer.Live;
            }
            catch (XmlException)
            {
                return BaseServer.Live;
            }

            // An absolute address in place of a name, such as a server on this machine, is used
            // as it is.
            Uri.TryCreate(stringValue, UriKind.Absolute, out serverAddress);

            BaseServer server;
            // Matching is case-sensitive. A number string also parses, and an undefined number
            // ends at the Live default in TranslateServerToUri.
            if (!Enum.TryParse(stringValue, out server))
            {
                server = BaseServer.Live;
            }
            return server;
        }


        private static Uri TranslateServerToUri(BaseServer server)
        {
            switch (server)
            {
                case BaseServer.Local:
                    return new Uri("https://activation.local.example:446/");
                case BaseServer.Dev:
                    return new Uri("https://activation.dev.example");
                case BaseServer.Stage:
                    return new Uri("https://activation.stage.example");
                case BaseServer.Live:
                default:
                    return new Uri("https://activation.live.example");
            }
        }
    }
}
