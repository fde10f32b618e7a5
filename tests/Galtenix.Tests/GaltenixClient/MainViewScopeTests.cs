using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Commands;
using Desktop.Common.Files;
using Desktop.Common.MainViews;
using Desktop.Common.Notification;
using Domain;
using Frontend.Infrastructure;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Notification;
using Galtenix.Client.Configuration;
using Galtenix.Tests.DesktopCommon;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Ninject;
using Ninject.Modules;
using Torvoza.Galtenix.Classes;
using Xunit;

namespace Galtenix.Tests.GaltenixClient;

/// <summary>
/// The panes, commands and dialogs the client's container makes for a main view share the scope
/// (Mediator) and perspective of the main view shown, as the main window makes a view once its
/// module is chosen.
/// </summary>
[Collection(nameof(Galtenix.Tests.TorvozaGaltenix.ProjectBaseTests))]
public class MainViewScopeTests
{
    private sealed class Perspective : PerspectiveFake
    {
        public override IViewsHandler Views => null!;
    }

    /// <summary>Stands in for the WPF module's error presenter, which does not load on Linux.</summary>
    private sealed class NoErrors : Frontend.Controls.WPF.IErrorPresenter
    {
        public void PresentError(string message) => throw new InvalidOperationException(message);
        public void PresentError(string title, string message, string? detail = null) => throw new InvalidOperationException(message);
    }

    internal static void WithClientContainer(Action<IKernel, IModuleManager> test)
    {
        using var kernel = new ContainerCreator().CreateContainer();
        foreach (var module in ClientContainerTests.LoadableTypes(typeof(IoCModule).Assembly)
                     .Where(t => typeof(IoCModule).IsAssignableFrom(t) && !t.IsAbstract)
                     .Select(t => (NinjectModule)Activator.CreateInstance(t)!))
        {
            ClientContainerTests.TryLoad(kernel, module);
        }
        kernel.Rebind<Frontend.Controls.WPF.IErrorPresenter>().To<NoErrors>();

        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var previousProject = ProjectBase.CurrentInstance;
        var appData = new BaseAppData(executer, "127.0.0.1", "galtenix_test", new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { RoomRights = PermissionLevel.Write, EquipmentRights = PermissionLevel.Write });
        ProjectBase.CurrentInstance = new ProjectBase("Builder", "P-1", "Hospital", appData, () => executer);
        try
        {
            test(kernel, kernel.Get<IModuleManager>());
        }
        finally
        {
            ProjectBase.CurrentInstance = previousProject;
            Messenger.GlobalMessenger.UnsubscribeFrom<CacheClearEvent>(appData);
        }
    }

    /// <summary>
    /// A command made for the main view shown follows that view's selection and
    /// focus (here: link files to the focused rooms), not the selection of another main view.
    /// </summary>
    [Fact]
    public void A_command_made_for_a_main_view_follows_the_selection_of_that_view_only()
    {
        WithClientContainer((kernel, modules) =>
        {
            var rooms = new Perspective();
            var articles = new Perspective();
            modules.AddModule(rooms);
            modules.AddModule(articles);
            modules.ChangeModule(rooms);

            var command = kernel.Get<ICommandFactory>().Create<LinkFilesToGenericCommand>();
            var perspective = kernel.Get<IPerspectiveModule>();
            modules.ChangeModule(articles);
            var otherScope = kernel.Get<Mediator>();
            otherScope.Focus.Set<object, Domain.Room>();
            otherScope.For<Domain.Room>().Selection.Set(new Domain.Room());
            var enabledByOtherView = command.CanExecute(null);
            command.Scope.Focus.Set<object, Domain.Room>();
            command.Scope.For<Domain.Room>().Selection.Set(new Domain.Room());

            Assert.Same(rooms, perspective);
            Assert.Same(articles, kernel.Get<IPerspectiveModule>());
            Assert.Same(MediatorList.Instance.GetOrAdd(rooms), command.Scope);
            Assert.False(enabledByOtherView);
            Assert.True(command.CanExecute(null));
        });
    }
}
