/*
 * Prepares the client at startup. It configures the DI container from the listed assemblies and
 * names the current thread. It then registers item property mappers and merges resource
 * dictionaries into the resource manager. Later steps resolve services from Container.Instance, so
 * container configuration runs first. View-model and GUID-to-type mappings are registered
 * separately through AfterLogin.
 */
using System.Linq;
using System.Threading;
using System.Windows;
using Desktop.Common.ModuleRegistration;
using Galtenix.Client.Configuration;
using Frontend.Infrastructure;
using Frontend.Infrastructure.DI;
using Frontend.Resources.WPF;
using Frontend.Resources.WPF.ResourceDictionaryVault;
using Frontend.Infrastructure.FrameworkConfiguration;
using Infrastructure.Extensions;
using Infrastructure.Framework.Execution;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.TypeDiscovery;

namespace Galtenix.Client.Warmup
{
    internal class BootStrapper
    {
        public void Run()
        {
            // Type discovery covers only the assemblies named in the desktop client configuration.
            global::Frontend.Infrastructure.FrameworkConfiguration.Configure.DiscoverAndConfigure<ContainerCreator>(a => a.Include(DesktopClientConfiguration.NamesOfAssembliesToReflect));
            Configure();
            ConfigureLanguage();
            RegisterIocBindings(Container.Instance);
            Register(Container.Instance);
        }

        /// <summary>
        /// Kept apart from Run and given a container, so these mappings are registered only once
        /// this is called.
        /// </summary>
        internal static void AfterLogin(IContainerGet container)
        {
            RegisterViewModelMappings(container);
            RegisterGuidToTypeMappings(container);
        }

        private static void RegisterIocBindings(IContainerGet container)
        {
            
        }

        private static void Register(IContainerGet container)
        {
            RegisterItemPropertyMappers(container);
            RegisterResourceDictionaries(container);
        }

        private static void RegisterResourceDictionaries(IContainerGet container)
        {
            // Flattens the dictionaries of every registrar into one list before merging.
            var resourceDictionaries = (container.Get<IInstancesOf<IHaveResourceDictionariesToRegister>>().SelectMany(registrator => registrator.GetDictionaries()))
                .ToList();

            ResourceManager.Current.Resources.MergedDictionaries.AddRangeUnique(resourceDictionaries);
        }

        private static void RegisterViewModelMappings(IContainerGet container)
        {
            // ToList resolves all registrars before any of them runs its registration.
            foreach(var moduleRegistration in container.Get<IInstancesOf<INeedToRegisterViewModelMappings>>().ToList())
            {
                moduleRegistration.RegisterViewModelMappings();
            }
        }

        private static void RegisterGuidToTypeMappings(IContainerGet container)
        {
            foreach(var moduleRegistration in container.Get<IInstancesOf<INeedToRegisterGuidMappings>>().ToList())
            {
                moduleRegistration.RegisterGuidToTypeMappings();
            }
        }

        private static void RegisterItemPropertyMappers(IContainerGet container)
        {
            var modules = container.Get<IInstancesOf<INeedToRegisterItemPropertyMappers>>().ToList();
            // A single factory is resolved and shared by every module that registers mappers.
            var factory = container.Get<IItemPropertyMapperFactory>();

            foreach(var module in modules)
            {
                module.RegisterWithItemPropertyMapperFactory(factory);
            }
        }

        private void ConfigureLanguage()
        {
        }

        private void Configure()
        {
            // Gives the calling thread the name "UI", as shown in debuggers and thread
            // diagnostics.
            Thread.CurrentThread.Name = "UI";
        }
    }
}
