using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Desktop.Common;
using Desktop.Common.Commands;
using Desktop.Common.MainViews;
using Desktop.Common.ModuleRegistration;
using Desktop.Common.Notification;
using Desktop.Common.Panes;
using Desktop.Common.Perspective;
using Frontend.Infrastructure.Notification;
using Infrastructure.TypeDiscovery;
using Ninject;
using Xunit;

namespace Galtenix.Tests.GaltenixClient;

/// <summary>
/// The Rooms and Articles perspectives as the view registration makes them after the login: each
/// names its panes by the GUIDs the modules register, and when it is chosen its ribbon is made by
/// the container in its scope (J017, J018, J022, J023, J026, J032, J035, J036, J038, J039, J044–J046,
/// J052, J053, J078, J081, J084–J088, J090–J096, J113, J114, J123–J125, J128, J133, J134).
/// </summary>
[Collection(nameof(Galtenix.Tests.TorvozaGaltenix.ProjectBaseTests))]
public class PerspectiveTests
{
    /// <summary>
    /// The client's command factory, telling which commands and menus it could not make on Linux because they
    /// need WPF (a WPF assembly, or a service only the WPF module binds); those stay unmade here.
    /// </summary>
    private sealed class LinuxCommandFactory(ICommandFactory factory) : ICommandFactory
    {
        public List<object> Made { get; } = new();

        public T Create<T>() where T : class
        {
            try
            {
                var command = factory.Create<T>();
                Made.Add(command);
                return command;
            }
            catch (Exception e) when (e is FileNotFoundException { FileName: var file } && (file.StartsWith("PresentationFramework") || file.StartsWith("WindowsBase"))
                                      || e is ActivationException && WpfServices.Any(service => e.Message.StartsWith($"Error activating {service}")))
            {
                return (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            }
        }

        /// <summary>Services that 038's FrontendWpfModule binds, which does not load on Linux.</summary>
        private static readonly string[] WpfServices = { "IWpfUtilWrapper", "IMessageBoxService", "IDialogHelper", "GetMainWindow" };
    }

    [Theory]
    [InlineData(ModuleType.Rooms)]
    [InlineData(ModuleType.Articles)]
    public void A_perspective_names_registered_panes_and_its_ribbon_is_made_when_it_is_chosen(ModuleType type)
    {
        MainViewScopeTests.WithClientContainer((kernel, modules) =>
        {
            RegisterGuidMappingsOnce(kernel);
            var commands = new LinuxCommandFactory(kernel.Get<ICommandFactory>());
            // Made with the container's services as the container makes it (its WPF-typed key properties keep Ninject's own scan from running on Linux).
            var configuration = kernel.Get<ITypeDiscoverer>().FindMultiple<IPerspectiveViewConfiguration>()
                .Select(t => t.GetConstructors().Single())
                .Select(c => (IPerspectiveViewConfiguration)c.Invoke(c.GetParameters().Select(p => p.ParameterType == typeof(ICommandFactory) ? commands : kernel.Get(p.ParameterType)).ToArray()))
                .Single(c => c.ModuleType == type);
            var perspective = new PerspectiveModule(configuration, kernel.Get<IViewsHandler>());
            modules.AddModule(perspective);

            Assert.True(configuration.AvailableToCurrentUser);
            Assert.Null(perspective.ToolbarConfiguration);
            modules.ChangeModule(perspective);

            // Every pane of the layout names a registered GUID (but those Linux can't register).
            var map = GuidToPaneConfigurationMap.GuidToPaneConfigurationMapping;
            Assert.All(perspective.CurrentLayout.Panes, pane => Assert.True(map.ContainsKey(pane.PaneGuid) || NotOnLinux.ContainsKey(pane.PaneGuid), pane.PaneGuid));

            var items = perspective.ToolbarConfiguration.Tabs.SelectMany(tab => tab.Groups).SelectMany(group => group.Items).ToList();
            var scope = kernel.Get<Mediator>();
            Assert.All(items.Where(item => commands.Made.Contains(item.Command)), item => Assert.Same(scope, item.Button.Scope));
        });
    }

    /// <summary>
    /// The pane GUIDs whose registrar can't run on Linux, and why: the pane's view model names its WPF
    /// view in its base (ViewModel&lt;TView&gt;, BasePaneViewModel&lt;TView&gt;, DbParametricLazyNavigationPane&lt;,TView&gt;),
    /// so loading it needs PresentationFramework, which the test runtime lacks, and the registrar
    /// fails as a whole before it adds anything. Only the main lists' registrars run here.
    /// </summary>
    private static readonly Dictionary<string, Type> NotOnLinux = new()
    {
        ["{3F9D2B61-84C7-4E0A-B5D3-6A1E7C28F940}"] = typeof(Desktop.Rooms.Configuration.RegisterRoomsGuidMappings), // room-level navigation, LazyRoomLevelNavigationPaneView
        ["{A186CDF5-1F03-4C9D-8F16-9057F7951650}"] = typeof(Desktop.Ifc.Configuration.RegisterCommonGuidMappings), // IFC viewer, IfcViewerView
        ["{8E2F6A3D-41C7-4B95-A0D8-5F3C17E92B64}"] = typeof(Desktop.Common.Specification.RegisterSpecificationGuidMappings), // specification, SpecificationPaneView
        ["{3F6C2B91-8E4D-4A7B-B1C5-7D20E9A46F13}"] = typeof(Desktop.Common.Property.RegisterPropertyGuidMappings), // properties, PropertyPanelView
        ["{5CB35AED-5D7A-4F7D-A524-D18A6AAA6CF7}"] = typeof(Desktop.Common.Property.RegisterPropertyGuidMappings), // external item properties, PropertyPanelView
        ["{249CB812-06D3-4199-A8A4-53164536E6B4}"] = typeof(Desktop.Common.Occurrences.ExternalComparison.RegisterOccurrenceMatchListGuidMappings), // occurrence comparison, OccurrenceMatchListPaneView
        ["{5B0E3C1A-7D44-4E8B-9A6F-2C61D8F0B4A7}"] = typeof(Desktop.Common.Logs.RegisterLogGuidMappings), // log, LogPaneView
    };

    private static bool registered;

    /// <summary>
    /// The GUID map is static: the registrations run once per test run, each registrar once, as
    /// BootStrapper.AfterLogin runs them after the login, so a GUID registered twice throws here.
    /// </summary>
    private static void RegisterGuidMappingsOnce(IKernel kernel)
    {
        if (registered)
            return;
        registered = true;
        foreach (var registration in kernel.Get<IInstancesOf<INeedToRegisterGuidMappings>>().ToList())
        {
            try
            {
                registration.RegisterGuidToTypeMappings();
            }
            catch (FileNotFoundException e) when (e.FileName?.StartsWith("PresentationFramework") == true && NotOnLinux.ContainsValue(registration.GetType()))
            {
            }
        }
    }
}
