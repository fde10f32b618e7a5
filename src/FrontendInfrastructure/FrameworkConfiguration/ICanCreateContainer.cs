using Ninject;

namespace Frontend.Infrastructure.FrameworkConfiguration
{
    /// <summary>
    /// Creates the (empty) kernel that Configure.DiscoverAndConfigure fills with the modules found.
    /// </summary>
    public interface ICanCreateContainer
    {
        IKernel CreateContainer();
    }
}
