using Desktop.Common.Files;
using Desktop.Common.Property;
using Domain;
using Frontend.Controls.WPF.Property;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

/// <summary>
/// The database item's properties provider the property dialogs (the Existing Equipment dialog
/// among them) rest on, over the test database: loading reads the rows' attributes the item
/// lacks, and the grid writes an edited row back. Shown with the file classification's provider,
/// whose rows need no WPF type (the existing equipment's room picker names a Window).
/// </summary>
public sealed class DbParametricItemPropertiesProviderTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public DbParametricItemPropertiesProviderTests()
    {
        // Rows written here are rolled back at the end.
        executer.BeginTransaction();
    }

    public void Dispose() => executer.Dispose();

    private sealed class Admin : IUserPermission
    {
        public bool IsAdmin => true;
        public bool IsAddonAdmin => false;
        public PermissionLevel RoomRights => PermissionLevel.Read;
        public PermissionLevel EquipmentRights => PermissionLevel.Read;
        public PermissionLevel SystemRights => PermissionLevel.Read;
        public PermissionLevel TenderRights => PermissionLevel.Read;
        public PermissionLevel ConsignationRights => PermissionLevel.Read;
        public PermissionLevel TdbRights => PermissionLevel.Read;
        public PermissionLevel ModelStoreRights => PermissionLevel.Read;
        public bool IsRDSFlagRestricted => false;
        public IList<string> RdsFlags { get; } = new List<string>();
        public IList<string> ArticleSpecificationFlags { get; } = new List<string>();
        public bool Has(Permission permission) => true;
    }

    [Fact]
    public void The_provider_loads_the_rows_the_item_lacks_and_the_grid_saves_an_edited_row()
    {
        var mapper = DbItemMapperManager.GetInstance<FileClassification>();
        var builder = new DbItemBuilder<FileClassification>(mapper, executer);
        var stored = new FileClassification { Name = "Drawings" };
        Assert.True(new Infrastructure.ORM.Persistence.DbItemPersisterBase<FileClassification>(mapper, executer).Save(stored));
        var propertyMappers = ItemPropertyMapperFactory.CreateNew();
        var item = builder.GetItem(stored.Id, new[] { propertyMappers.Get<FileClassification>().GetProperty(x => x.Position) });
        var provider = new FileClassificationDisplayablePropertiesProvider(executer, null!, new Admin(), propertyMappers);

        provider.Load(item);
        var grid = new PropertyControlViewModel(false) { Definitions = provider.GetDisplayablePropertiesGroupCollection().Definitions };
        grid.LoadItem(new List<IDisplayablePropertiesProvider> { provider });

        var name = grid.Properties.Single(row => row.Definition.Id == "name");
        Assert.Equal("Drawings", name.Value);
        name.Value = "Plans";
        Assert.True(grid.Save());
        Assert.Equal("Plans", builder.GetItem(stored.Id)!.Name);
    }
}
