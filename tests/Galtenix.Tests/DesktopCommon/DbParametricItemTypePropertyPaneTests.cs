using Desktop.Common;
using Desktop.Common.MainViews;
using Desktop.Common.Notification;
using Desktop.Common.Property;
using Desktop.Common.Property.Providers;
using Domain;
using Frontend.Controls.WPF.Progress;
using Frontend.Controls.WPF.Property;
using Frontend.Infrastructure.Notification;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.TypeDiscovery;
using Ninject;
using Torvoza.Galtenix.Configuration;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

/// <summary>
/// 033's asynchronous property pane of a database item type, as the panel gets it for the focused type,
/// and its save through DisplayablePropertySaver. The pane's load shows the WPF loading message (adorner,
/// brushes; not on Linux): its rows here are the grid's over the provider its factory gives for the item.
/// </summary>
public sealed class DbParametricItemTypePropertyPaneTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly Mediator scope = new("classifications");
    public void Dispose() => executer.Dispose();
    private sealed class Perspective : PerspectiveFake { public override IViewsHandler Views { get; } = new ViewsHandler(null); }

    private StandardKernel Kernel(bool admin)
    {
        var kernel = new StandardKernel();
        kernel.Load(new DesktopCommonModule(), new OrmNinjectModule(), new UtilsNinjectModule(), new Frontend.Controls.WPF.FrontendControlsWpfModule(), new CsLibraryNinjectModule());
        kernel.Bind<ITypeDiscoverer>().To<TypeDiscoverer>().InSingletonScope();
        kernel.Bind(typeof(IInstancesOf<>)).To(typeof(InstancesOf<>));
        kernel.Bind<ISqlExecuter>().ToConstant(executer);
        kernel.Bind<IDbItemBuilderFactory>().ToMethod(c => new Domain.Services.DbItemBuilderFactory(() => executer, () => null!, c.Kernel.Get<IDbItemMapperFactory>()));
        kernel.Bind<Mediator>().ToConstant(scope);
        kernel.Bind<IPerspectiveModule>().ToConstant(new Perspective());
        kernel.Bind<IUserPermission>().ToConstant(new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { AdmRights = admin ? PermissionLevel.FullAccess : PermissionLevel.Read });
        kernel.Bind<Frontend.WPF.Icons.IIconHelper>().To<Frontend.WPF.Icons.IconHelper>();
        kernel.Bind<Frontend.WPF.Services.IMessageBoxService>().To<Frontend.WPF.Services.MessageBoxService>();
        kernel.Rebind<Frontend.Infrastructure.Progress.IProgressDialogService>().ToMethod(_ => new BackgroundProgressDialogService(null!));
        return kernel;
    }

    private FileClassification Stored(string name)
    {
        var item = new FileClassification { Name = name + Guid.NewGuid().ToString("N")[..8] };
        Assert.True(new Infrastructure.ORM.Persistence.DbItemPersisterBase<FileClassification>(DbItemMapperManager.GetInstance<FileClassification>(), executer).Save(item));
        return new DbItemBuilder<FileClassification>(DbItemMapperManager.GetInstance<FileClassification>(), executer).GetItem(item.Id)!;
    }

    private static async Task<PropertyControlViewModel> GridFor(IKernel kernel, DbParametricItem item)
    {
        var provider = kernel.Get<IDisplayablePropertiesProviderFactory>().GetFor(item);
        var groups = provider.GetDisplayablePropertiesGroupCollection();
        var grid = kernel.Get<PropertyControlViewModelFactory>().CreateForSingleEdit(new Desktop.Common.Property.Model.ElementGroupBuilder(new AttributeDecimalDigitsProvider()).GetGroups(groups.Groups), groups.Definitions.ToList());
        await grid.LoadItemAsync(new List<IDisplayablePropertiesProvider> { provider });
        return grid;
    }

    [Fact]
    public async Task The_focused_types_pane_is_the_async_one_and_an_edit_saved_through_its_saver_reaches_the_database()
    {
        using var kernel = Kernel(admin: true);
        var item = Stored("Drawings");
        // The panel (a WPF view) is registered by GUID like the other panes; its repository makes every pane provider (some need WPF).
        Assert.Contains(typeof(RegisterPropertyGuidMappings), kernel.Get<ITypeDiscoverer>().FindMultiple<Desktop.Common.ModuleRegistration.INeedToRegisterGuidMappings>());
        Assert.Contains(typeof(DbParametricItemTypePropertyViewModelProvider), kernel.Get<ITypeDiscoverer>().FindMultiple<PropertyPanelTypeViewModelProviderBase>());
        var paneProvider = kernel.Get<DbParametricItemTypePropertyViewModelProvider>();
        Assert.True(paneProvider.CanProvideFor(typeof(FileClassification)));
        Assert.IsType<DbParametricItemTypePropertyViewModel<FileClassification>>(paneProvider.CreateViewModelForType(typeof(FileClassification), null!));

        var grid = await GridFor(kernel, item);
        var name = grid.Properties.Single(row => row.Definition.Id == "name");
        Assert.Equal(item.Name, name.Value);
        name.Value = "Plans " + item.Id;
        grid.Saved += async (args, cancellationToken) => args.Cancel = !await kernel.Get<DisplayablePropertySaver<FileClassification>>().SaveAsync(args.Items, cancellationToken);

        Assert.True(await grid.SaveAsync());
        Assert.Equal("Plans " + item.Id, executer.ExecuteScalar($"SELECT name FROM file_classification WHERE id = {item.Id}", null));
        Assert.False(grid.HasChanges);
    }

    /// <summary>The classification tree is the administrator's: for other users the pane's rows are read-only.</summary>
    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public async Task The_rows_are_read_only_where_the_items_provider_forbids_editing(bool admin, bool readOnly)
    {
        using var kernel = Kernel(admin);
        var grid = await GridFor(kernel, Stored("Photos"));
        Assert.All(grid.Properties, row => Assert.Equal(readOnly, row.IsReadOnly));
    }

    private sealed class Note : DbParametricItem, IDisplayablePropertiesProvider
    {
        public int Saves { get; private set; }
        public IList<IPropertyAction> PropertyActions => new List<IPropertyAction>();
        public void Load(DbParametricItem item) { }
        public IDisplayablePropertiesGroupCollection GetDisplayablePropertiesGroupCollection() => new DisplayablePropertiesGroupCollection();
        public bool Save() => ++Saves < 0;
        public bool SaveMultiple(IEnumerable<IDisplayablePropertiesProvider> providers) => providers.Cast<Note>().All(n => n.Save());
    }

    /// <summary>A refused save (one item, or several saved together by the first) is reported and reloads nothing (the saver has no reader).</summary>
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public async Task A_refused_save_is_reported_and_reloads_nothing(int count)
    {
        var notes = Enumerable.Range(0, count).Select(_ => new Note { IsNew = false }).ToList();
        Assert.False(await new DisplayablePropertySaver<Note>(null!, null!, null!).SaveAsync(notes));
        Assert.Equal(1, notes[0].Saves);
    }
}
