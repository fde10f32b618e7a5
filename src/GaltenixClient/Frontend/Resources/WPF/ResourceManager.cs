using System.Windows;

namespace Frontend.Resources.WPF
{
    /// <summary>
    /// The host's resources. A host that keeps them elsewhere than in the WPF Application calls
    /// Initialize before any view is built; otherwise the Application's resources are used.
    /// </summary>
    public sealed class ResourceManager
    {
        private static ResourceManager current;

        private readonly IResourceSource source;

        private ResourceManager(IResourceSource source)
        {
            this.source = source;
        }

        public static ResourceManager Current => current ??= new ResourceManager(new ApplicationResourceSource());

        public ResourceDictionary Resources => source.Resources;

        public static void Initialize(IResourceSource source)
        {
            current = new ResourceManager(source);
        }

        private sealed class ApplicationResourceSource : IResourceSource
        {
            public ResourceDictionary Resources => Application.Current.Resources;
        }
    }
}
