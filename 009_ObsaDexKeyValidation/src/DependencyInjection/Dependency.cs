namespace ObsaDex.DependencyInjection
{
    /// <summary>
    /// Holds the container shared by the product's classes; the first class that needs it creates
    /// it.
    /// </summary>
    public static class Dependency
    {
        public static UnityContainerAdapter DependencyContainer { get; set; }
    }
}
