/*
 * Holds the three fields a first-run call sends. They are fixed at construction, and
 * FirstRunNotifier rejects the request if any of them is blank.
 */
namespace ObsaDex.KeyValidation.FirstRun
{
    public class FirstRunRequest
    {
        public string UniqueIdentifier { get; private set; }
        public string ProductName { get; private set; }
        public string ProductVersion { get; private set; }

        public FirstRunRequest(string uniqueIdentifier, string productName, string productVersion)
        {
            UniqueIdentifier = uniqueIdentifier;
            ProductName = productName;
            ProductVersion = productVersion;
        }

    }
}
