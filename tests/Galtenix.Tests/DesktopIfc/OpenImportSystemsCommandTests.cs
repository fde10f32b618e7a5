using Desktop.Bimplus.Configuration;
using Desktop.Ifc;
using Desktop.Ifc.Commands;
using Domain;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.DI;
using Frontend.Integration;
using Galtenix.Client.Configuration;
using Galtenix.Tests.IntegrationIfc;
using Galtenix.Tests.Support;
using Integration.Ifc;
using Ninject;
using Xunit;

namespace Galtenix.Tests.DesktopIfc;

/// <summary>
/// The IFC systems import starts at 022's command: made by the container over the bound
/// data source registry, it is enabled once an IFC model is connected and the user may write
/// systems, and it opens the import dialog.
/// </summary>
[Collection(nameof(IfcEngineDataSourceTests))]
public class OpenImportSystemsCommandTests
{
    private sealed class User : IUserPermission
    {
        public PermissionLevel SystemRights { get; set; } = PermissionLevel.Write;
        public PermissionLevel EquipmentRights { get; set; } = PermissionLevel.Limited;
        public bool IsAdmin => false;
        public bool IsAddonAdmin => false;
        public PermissionLevel RoomRights => PermissionLevel.Read;
        public PermissionLevel TenderRights => PermissionLevel.Read;
        public PermissionLevel ConsignationRights => PermissionLevel.Read;
        public PermissionLevel TdbRights => PermissionLevel.Read;
        public PermissionLevel ModelStoreRights => PermissionLevel.Read;
        public bool IsRDSFlagRestricted => false;
        public IList<string> RdsFlags { get; } = new List<string>();
        public IList<string> ArticleSpecificationFlags { get; } = new List<string>();
        public bool Has(Permission permission) => false;
    }

    private sealed class ImportDialog : IMidafenImportViewModelWrapper
    {
        public int Shown { get; private set; }
        public void ShowAsDialog() => Shown++;
    }

    private static (StandardKernel Kernel, User User, ImportDialog Dialog) Container()
    {
        var kernel = new StandardKernel(new ClientModule(), new IntegrationIfcModule(), new FrontendIntegrationModule(), new DesktopIfcModule(),
            new FrontendInfrastructureModule(), new BimplusNinjectModule());
        var user = new User();
        var dialog = new ImportDialog();
        kernel.Rebind<Mediator>().ToConstant(new Mediator("test"));
        kernel.Bind<IUserPermission>().ToConstant(user);
        kernel.Rebind<IMidafenImportViewModelWrapper>().ToConstant(dialog);
        return (kernel, user, dialog);
    }

    [Fact]
    public void The_command_opens_the_import_dialog_once_an_ifc_model_is_connected()
    {
        var (kernel, _, dialog) = Container();
        var command = kernel.Get<OpenImportSystemsCommand>();
        var changes = 0;
        command.CanExecuteChanged += (_, _) => changes++;

        Assert.False(command.CanExecute(null));

        kernel.Get<IfcEngineDataSource>().Connect(TestDatabase.ConnectionString, "model 022");

        Assert.Equal(1, changes);
        Assert.True(command.CanExecute(null));
        command.Execute(null);
        Assert.Equal(1, dialog.Shown);

        kernel.Get<IfcEngineDataSource>().Disconnect();
        Assert.False(command.CanExecute(null));
    }

    [Fact]
    public void The_command_needs_write_rights_on_systems_and_limited_rights_on_equipment()
    {
        var (kernel, user, dialog) = Container();
        var command = kernel.Get<OpenImportSystemsCommand>();
        kernel.Get<IfcEngineDataSource>().Connect(TestDatabase.ConnectionString, "model 022");

        user.SystemRights = PermissionLevel.Limited;
        Assert.False(command.CanExecute(null));
        user.SystemRights = PermissionLevel.Write;
        user.EquipmentRights = PermissionLevel.Read;
        Assert.False(command.CanExecute(null));
        command.Execute(null);
        Assert.Equal(0, dialog.Shown);

        kernel.Get<IfcEngineDataSource>().Disconnect();
    }
}
