using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    /// <summary>
    /// Reads an HTTP Link header (RFC 5988): &lt;href&gt;; rel="a b", &lt;href&gt;; rel=c ...
    /// </summary>
    public static class WebLinkParser
    {
        private static readonly Regex LinkPattern = new Regex(@"<(?<href>[^>]*)>(?<params>[^<]*)");
        private static readonly Regex RelPattern = new Regex(@";\s*rel\s*=\s*(""(?<rel>[^""]*)""|(?<rel>[^;,\s]+))", RegexOptions.IgnoreCase);

        /// <summary>
        /// A relative href is resolved against baseUri when one is given, and kept as it is
        /// otherwise.
        /// </summary>
        public static IList<WebLink> ParseLinks(Uri baseUri, string linkHeader)
        {
            var links = new List<WebLink>();
            foreach (Match link in LinkPattern.Matches(linkHeader ?? string.Empty))
            {
                var href = new Uri(link.Groups["href"].Value, UriKind.RelativeOrAbsolute);
                if (baseUri != null && !href.IsAbsoluteUri)
                {
                    href = new Uri(baseUri, href);
                }
                var rel = RelPattern.Match(link.Groups["params"].Value);
                links.Add(new WebLink
                    {
                        HRef = href,
                        RelationTypes = rel.Success
                            ? rel.Groups["rel"].Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList()
                            : new List<string>()
                    });
            }
            return links;
        }
    }
}
