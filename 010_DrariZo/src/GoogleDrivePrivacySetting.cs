/// <summary>
/// Five named visibility levels, running from public through domain to private.
/// </summary>
public enum GoogleDrivePrivacySetting
{
    GOOGLEDRIVE_Public,
    GOOGLEDRIVE_PublicWithLink,
    GOOGLEDRIVE_Domain,
    GOOGLEDRIVE_DomainWithLink,
    GOOGLEDRIVE_Private
}
