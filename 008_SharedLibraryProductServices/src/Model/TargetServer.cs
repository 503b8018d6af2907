namespace SharedLibrary.Product.Services.Model
{
    /// <summary>
    /// Describes where the shall the application should target (which server)
    /// Each one maps to a set of tokens.
    /// As we promote to live... we promote tokens, change our backend code, or both
    /// A range between Development to Live can exist for certain cases.
    /// </summary>
    public enum TargetServer
    {
        Development, //local to that machine(s) or specific server
        Stage,       //the most live version that is local to that geography
        /// <summary>
        /// Ordered from least to most public.
        /// </summary>
        Live         //what we typically use, the live version of everything.
    }
}
