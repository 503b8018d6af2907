namespace ObsaDex.CloudServices.Api
{
    /// <summary>
    /// Cloud Services API authorization scopes. 
    /// Authorization scopes define what APIs and actions the resulting authentication token
    /// can perform.
    /// Each Cloud Service (API) may define additional scopes within the service's 
    /// documentation
    /// </summary>
    /// <see cref="https://tools.ietf.org/html/rfc6749#section-3.3"/>
    public static class ApiScopes
    {
        /// <summary>
        /// The base authorization scope. Provides read-access to public Cloud Services APIs.
        /// </summary>
        public static readonly string StsDefaultScope = "solvofen.default";

        /// <summary>
        /// Basic trusted authorization scope. Provides read-access to public 
        /// Cloud Services APIs and access to trusted APIs.
        /// </summary>
        public static readonly string SolvofenProfileTrustedScope = "solvofen.profile.trusted";

        /// <summary>
        /// Storage trusted authorization scope. Grants trusted apis permission to storage service.  
        /// </summary>
        public static readonly string SolvofenStorageTrustedScope = "solvofen.storage.trusted";
        
        /// <summary>
        /// Enables the same permissions a user has when modifying assets. 
        /// </summary>
        public static readonly string AssetsModify = "solvofen.asset.modify";
        
        /// <summary>
        /// Enables the same permissions a user has when modifying collections. 
        /// </summary>
        public static readonly string CollectionsModify = "solvofen.asset.collection.modify";
    }
}
