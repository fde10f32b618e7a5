using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.FrameworkConfiguration;
using Microsoft.Extensions.DependencyInjection;
using Ninject;
using Xunit;

namespace Galtenix.Tests.FrontendInfrastructure;

public class ContainerTests
{
    public sealed class TestContainerCreator : ICanCreateContainer
    {
        public IKernel CreateContainer() => new StandardKernel();
    }

    public interface IGreeting { string Text { get; } }

    public sealed class Greeting : IGreeting { public string Text => "hello"; }

    public sealed class NativeClient
    {
        public NativeClient(System.Net.Http.HttpClient client) => Client = client;
        public System.Net.Http.HttpClient Client { get; }
    }

    public class TestModule : IoCModule
    {
        public override void Load()
        {
            Bind<IGreeting>().To<Greeting>();
            NativeServices.AddHttpClient<NativeClient>(c => c.BaseAddress = new System.Uri("http://127.0.0.1:1/"));
            BindViaServiceProvider<NativeClient>();
        }
    }

    [Fact]
    public void DiscoverAndConfigure_loads_the_modules_of_the_named_assemblies()
    {
        Configure.DiscoverAndConfigure<TestContainerCreator>(b => b.Include(new[] { typeof(ContainerTests).Assembly.GetName().Name }));

        Assert.Same(Container.NinjectInstance, Container.NinjectInstance.Get<IKernel>());
        Assert.Equal("hello", Container.Instance.Get<IGreeting>().Text);
        // A service registered with Microsoft DI comes through Ninject with its configuration.
        Assert.Equal("http://127.0.0.1:1/", Container.Instance.Get<NativeClient>().Client.BaseAddress.ToString());
    }
}
