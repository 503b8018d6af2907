// Stand-in for the Google.Apis.Drive.v2 client (not served): the Drive v2 service that DrariZo
// creates, over the real Google.Apis core. Initializer.BaseUri points it at another server.
using System.Collections.Generic;
using Google.Apis.Services;

namespace Google.Apis.Drive.v2
{
    public class DriveService : BaseClientService
    {
        public static class Scope
        {
            public static string Drive = "https://www.googleapis.com/auth/drive";
        }

        public DriveService(Initializer initializer)
            : base(initializer)
        {
            // Only three resources are built in this stub; the real service also has changes,
            // children, revisions and others.
            About = new AboutResource(this);
            Files = new FilesResource(this);
            Permissions = new PermissionsResource(this);
        }

        public AboutResource About { get; private set; }
        public FilesResource Files { get; private set; }
        public PermissionsResource Permissions { get; private set; }

        public override string Name { get { return "drive"; } }
        public override string BaseUri { get { return BaseUriOverride ?? "https://www.googleapis.com/drive/v2/"; } }
        public override string BasePath { get { return "drive/v2/"; } }
        public override string BatchUri { get { return BaseUri + "batch"; } }
        public override string BatchPath { get { return "batch"; } }
        public override IList<string> Features { get { return new string[0]; } }
    }
}
