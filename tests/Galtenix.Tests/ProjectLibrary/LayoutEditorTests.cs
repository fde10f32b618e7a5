using Domain;
using Frontend.Infrastructure.DI;
using Galtenix.Tests.GaltenixClient;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.ProjectLibrary;

/// <summary>
/// A layout editor as the client's legacy-dialog listener (AppControllerEventListener) opens it: its starter builds
/// the editor over the client's container, with the editor's tool bar and the data types a numeric field may be given, and
/// shows it; closing it ends the dialog service's wait.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class LayoutEditorTests
{
    /// <summary>The client's start sets its container (Configure.DiscoverAndConfigure); the test puts back the one before.</summary>
    private static void SetContainer(IKernel? kernel)
    {
        typeof(Container).GetProperty(nameof(Container.NinjectInstance))!.SetValue(null, kernel);
        typeof(Container).GetProperty(nameof(Container.Instance))!.SetValue(null, kernel == null ? null : new NinjectContainer(kernel));
    }

    [Fact]
    public void The_room_layout_editor_is_built_with_its_tool_bar()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var previous = Container.NinjectInstance;
        var previousProject = ProjectBase.CurrentInstance;
        var kernel = ClientContainerTests.ClientKernel();
        var user = LegacyProject.Tester();
        kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        kernel.Rebind<IUser, IUserPermission>().ToConstant(user);
        // The WPF framework's module, whose Load needs WPF, binds it so.
        kernel.Rebind<Frontend.WPF.Services.IMessageBoxService>().To<Frontend.WPF.Services.MessageBoxService>();
        SetContainer(kernel);
        try
        {
            var project = LegacyProject.Open(executer, "1", user);
            ProjectBase.CurrentInstance = project;
            VO.ToolBar? toolBar = null;

            var shown = LegacyDialog.Open(() => new RdsDynGuiEditorDialogStarter().Start(project),
                editor => toolBar = (VO.ToolBar)XSharp.__Usual.ToObject(((VO.Window)editor).ToolBar));

            Assert.IsType<Desktop.Common.Dialogs.Legacy.Implementation.DynamicTabWindowEditor>(Assert.Single(shown));
            Assert.True(toolBar!.IsItemEnabled(1085));
            Assert.False(toolBar.IsItemEnabled(1086));
        }
        finally
        {
            SetContainer(previous);
            ProjectBase.CurrentInstance = previousProject;
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
