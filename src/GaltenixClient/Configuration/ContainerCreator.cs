using Frontend.Infrastructure.FrameworkConfiguration;
using Ninject;

namespace Galtenix.Client.Configuration
{
    /// <summary>
    /// Creates the client's kernel; Configure.DiscoverAndConfigure loads the IoC modules into it.
    /// </summary>
    public sealed class ContainerCreator : ICanCreateContainer
    {
        public IKernel CreateContainer()
        {
            return new StandardKernel();
        }
    }
}
