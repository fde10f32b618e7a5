namespace Frontend.Infrastructure
{
    /// <summary>
    /// The running host application; null until the host calls InitializeGaltenixClient.
    /// </summary>
    public static class GaltenixClient
    {
        public static IGaltenixClientApplication Current { get; private set; }

        public static void InitializeGaltenixClient(IGaltenixClientApplication application)
        {
            Current = application;
        }
    }
}
