using System.Runtime.CompilerServices;
using Microsoft.Extensions.DependencyInjection;
using Ninject;
using Ninject.Modules;

namespace Frontend.Infrastructure.DI
{
    /// <summary>
    /// A Ninject module found by Configure.DiscoverAndConfigure. NativeServices registers services
    /// with Microsoft DI (e.g. AddHttpClient); BindViaServiceProvider makes one of them available
    /// through Ninject. The Microsoft service provider of a kernel is built on first use, after all
    /// modules have registered their services.
    /// </summary>
    public abstract class IoCModule : NinjectModule
    {
        private static readonly ConditionalWeakTable<IKernel, NativeServiceBridge> Bridges = new ConditionalWeakTable<IKernel, NativeServiceBridge>();

        protected internal IServiceCollection NativeServices => BridgeOf(Kernel).Services;

        protected internal void BindViaServiceProvider<T>() where T : class
        {
            Bind<T>().ToMethod(context => BridgeOf(context.Kernel).Provider.GetRequiredService<T>());
        }

        private static NativeServiceBridge BridgeOf(IKernel kernel) => Bridges.GetValue(kernel, _ => new NativeServiceBridge());

        private sealed class NativeServiceBridge
        {
            private ServiceProvider provider;

            public IServiceCollection Services { get; } = new ServiceCollection();

            public ServiceProvider Provider
            {
                get
                {
                    lock (this)
                    {
                        return provider ??= Services.BuildServiceProvider();
                    }
                }
            }
        }
    }
}
