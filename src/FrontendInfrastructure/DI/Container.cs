using Infrastructure.Framework.Execution;
using Ninject;

namespace Frontend.Infrastructure.DI
{
    /// <summary>
    /// The application's container. Both properties stay null until the container is configured
    /// (Configure.DiscoverAndConfigure).
    /// </summary>
    public static class Container
    {
        public static IContainerGet Instance { get; private set; }

        public static IKernel NinjectInstance { get; private set; }

        internal static void Set(IKernel kernel)
        {
            NinjectInstance = kernel;
            Instance = new NinjectContainer(kernel);
        }
    }
}
