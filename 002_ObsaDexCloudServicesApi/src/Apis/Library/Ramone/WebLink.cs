using System;
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    /// <summary>
    /// One link of an HTTP Link header: its target and its relation types.
    /// </summary>
    public class WebLink
    {
        public Uri HRef { get; set; }

        public IList<string> RelationTypes { get; set; }
    }
}
