/*
 * Holds the fields ActivationApi serializes into a key-validation call, all set once by the
 * constructor. The product and version arguments fill ProductName and ProductVersion, which are
 * the names sent.
 */
namespace ObsaDex.KeyValidation.Validation
{
    public class KeyValidationRequest
    {
        public string Key { get; private set; }

        public string ProductName { get; private set; }

        public string ProductVersion { get; private set; }

        public string UniqueIdentifier { get; private set; }

        public int DaysSinceInstall { get; private set; }

        public KeyValidationRequest(
            string key, string product, string version, string uniqueIdentifier, int daysSinceInstall)
        {
            Key = key;
            ProductName = product;
            ProductVersion = version;
            UniqueIdentifier = uniqueIdentifier;
            DaysSinceInstall = daysSinceInstall;
        }
    }
}
