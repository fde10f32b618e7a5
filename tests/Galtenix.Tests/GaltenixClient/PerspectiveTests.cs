using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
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
/// the container in its scope.
/// </summary>
[Collection(nameof(Galtenix.Tests.TorvozaGaltenix.ProjectBaseTests))]
public class PerspectiveTests
{
    /// <summary>
    /// The client's command factory, telling which commands and menus it could not make on Linux because they
    /// need WPF (a WPF assembly, or a service only the WPF module binds); those stay unmade here.
    /// </summary>
    internal sealed class LinuxCommandFactory(ICommandFactory factory) : ICommandFactory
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

            // Every pane of the layout names a GUID that one registrar BootStrapper.AfterLogin runs registers (two would throw there).
            var registered = kernel.Get<IInstancesOf<INeedToRegisterGuidMappings>>().SelectMany(RegisteredGuids).ToList();
            Assert.Empty(registered.GroupBy(guid => guid, StringComparer.OrdinalIgnoreCase).Where(guid => guid.Count() > 1).Select(guid => guid.Key));
            Assert.All(perspective.CurrentLayout.Panes, pane => Assert.Contains(pane.PaneGuid, registered, StringComparer.OrdinalIgnoreCase));

            var items = perspective.ToolbarConfiguration.Tabs.SelectMany(tab => tab.Groups).SelectMany(group => group.Items).ToList();
            var scope = kernel.Get<Mediator>();
            Assert.All(items.Where(item => commands.Made.Contains(item.Command)), item => Assert.Same(scope, item.Button.Scope));
        });
    }

    /// <summary>
    /// The GUIDs a registrar's RegisterGuidToTypeMappings registers, read from its IL (the string of each ldstr)
    /// without running it: most registrars name a view model whose base names its WPF view, which Linux can't load.
    /// </summary>
    private static IEnumerable<string> RegisteredGuids(INeedToRegisterGuidMappings registrar)
    {
        var method = registrar.GetType().GetMethod(nameof(INeedToRegisterGuidMappings.RegisterGuidToTypeMappings));
        var il = method.GetMethodBody().GetILAsByteArray();
        for (var i = 0; i + 4 < il.Length; i++)
            if (il[i] == OpCodes.Ldstr.Value && il[i + 4] == 0x70 && method.Module.ResolveString(BitConverter.ToInt32(il, i + 1)) is var text && Guid.TryParse(text, out _))
                yield return text;
    }
}
