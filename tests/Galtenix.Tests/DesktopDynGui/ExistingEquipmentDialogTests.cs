using Desktop.Common.ExistingEquipments;
using Desktop.Common.Managers;
using Desktop.Common.Property;
using Desktop.Common.Property.Model;
using Desktop.DynGui.ExistingEquipments;
using Desktop.DynGui.ExistingEquipments.PropertyChangedActions;
using Domain;
using Domain.DynGui;
using Frontend.Controls.WPF.Property;
using Frontend.Infrastructure.Notification;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Property.Model;
using Languages;
using Xunit;

namespace Galtenix.Tests.DesktopDynGui
{
    /// <summary>
    /// The Existing Equipment dialog registers a new item through its "new" rows and edits a
    /// stored one through its view model, where choosing another article empties the room.
    /// </summary>
    public sealed class ExistingEquipmentDialogTests : IDisposable
    {
        private static readonly IItemPropertyMapperFactory Mappers = ItemPropertyMapperFactory.CreateNew();
        private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
        private readonly User user = new("eva", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { EquipmentRights = PermissionLevel.Write };

        public ExistingEquipmentDialogTests() => executer.BeginTransaction();
        public void Dispose() => executer.Dispose();
        private sealed class Statuses(ExistingEquipmentStatus status) : IItemCache
        {
            public IEnumerable<T> Items<T>() where T : DbParametricItem, new() => new[] { status }.Cast<T>();
            public void Preload<T>() where T : DbParametricItem, new() { }
            public bool ClearCache<T>() where T : DbParametricItem, new() => false;
        }
        private sealed class NoFilter : IArticleLevelInheritedPropertiesManager { public IViewFilter GetViewFilter(IList<Article> articles) => null!; }
        private sealed class NoModels : IDynGuiModelProvider { public DynGuiModel ArticleDataModel => null!; public DynGuiModel OccurrenceDataModel => null!; public DynGuiModel FunctionDataModel => null!; }

        /// <summary>
        /// The program's provider; its room row names the room picker's owner window (WPF), so here
        /// the article and room rows are made as it makes them, with its two rules, but no picker.
        /// </summary>
        private sealed class Provider(DbItemBuilder<ExistingEquipment> builder, IDbItemPersister<ExistingEquipment> persister, IUserPermission user)
            : ExistingEquipmentDisplayablePropertiesProvider(new Mediator("ee"), new DisplayablePropertiesLoader<ExistingEquipment>(builder), persister, null!, null!, user, null!, null!, Mappers, null!, Mappers, null!)
        {
            protected override IDisplayablePropertiesGroupCollection GetDisplayablePropertiesGroupCollection(IItemPropertyMapper<ExistingEquipment> mapper)
            {
                var article = DisplayablePropertyBuilder.GetCommandAttribute(x => x.Article, mapper, "article", "", null!, x => x.NumberAndName);
                var room = new CustomGetSetAttributeDefinition<ExistingEquipment>(Language.Get("LANG_ROOM"), Language.Get("LANG_ROOM"), "custom_room_attribute")
                {
                    GetValueFunc = e => e?.Room,
                    SetValueAction = (e, value) => { e.Room = value as Room; if (e.Room == null) e.QuantityId = 0; },
                    IsReadOnly = Item.Article == null
                };
                PropertyActions = new List<IPropertyAction> { new UpdateRoomFieldOnArticleChange(article, room, Item) { PropertyShouldNowBeReadOnly = room.IsReadOnly }, new UpdateQuantityOnRoomRemoved(room, Item) };
                var connections = new DisplayablePropertiesGroup(Language.GetLang("LANG_CONNECTIONS"));
                new List<IDisplayablePropertyDefinition> { mapper.GetProperty(x => x.Name), article, room }.ForEach(row => connections.AddRow(row));
                var collection = new DisplayablePropertiesGroupCollection();
                collection.AddGroup(connections);
                return collection;
            }
        }

        private DbItemBuilder<T> Builder<T>() where T : DbParametricItem, new() => new(DbItemMapperManager.GetInstance<T>(), executer);
        private DbItemPersisterBase<ExistingEquipment> Persister() => new(DbItemMapperManager.GetInstance<ExistingEquipment>(), executer);
        private int Scalar(string sql) => Convert.ToInt32(executer.ExecuteScalar(sql, null));
        private static PropertyRow Row(PropertyDialogViewModel dialog, string id) => dialog.PropertyVM.Properties.Single(row => row.Definition.Id == id);

        [Fact]
        public async Task A_new_item_is_stored_with_the_name_and_status_given_in_the_dialog()
        {
            var status = new ExistingEquipmentStatus { Name = "ee-" + Guid.NewGuid().ToString("N") };
            executer.ExecuteNonQuery($"INSERT INTO article_existing_equipment_status VALUES ('{status.Name}')", null);
            var item = new ExistingEquipment();
            var provider = new Provider(Builder<ExistingEquipment>(), Persister(), user);
            provider.Load(item);
            var data = new ExistingEquipmentDialogDataProviderFactory().Create(item, provider, Mappers.Get<ExistingEquipment>(), Builder<ExistingEquipment>(), new Statuses(status), "new");
            var dialog = new PropertyDialogViewModel(new ElementGroupBuilder(null!), null!);
            await dialog.LoadAsync(data, null!);
            Assert.False(dialog.CanSave());
            Row(dialog, "article_name").Value = "Lab bench";
            Row(dialog, "Status").Value = status;
            Assert.True(dialog.CanSave());
            await dialog.SaveAsync();
            Assert.False(dialog.CanSave());
            Assert.Equal(1, Scalar($"SELECT count(*) FROM article_existing_equipment WHERE id = {item.Id} AND article_name = 'Lab bench' AND status = '{status.Name}'"));
        }

        [Fact]
        public async Task An_edit_is_saved_and_another_article_empties_the_room_and_its_quantity()
        {
            int chair = Scalar("INSERT INTO article (no, name) VALUES ('ee1', 'Chair') RETURNING article_id"), stool = Scalar("INSERT INTO article (no, name) VALUES ('ee2', 'Stool') RETURNING article_id");
            var roomId = Scalar("INSERT INTO room (room_func_no, name) VALUES ('ee', 'Office') RETURNING id");
            var id = Scalar($"INSERT INTO article_existing_equipment (article_name, article_id, room_id, quantity_id) VALUES ('Old', {chair}, {roomId}, 5) RETURNING id");
            var item = Builder<ExistingEquipment>().Including(x => x.Article).Including(x => x.Room).GetItem(id);
            var dialog = new ExistingEquipmentDialogViewModel(new Mediator("ee"), new Mediator("dialog"), user, null!, new NoFilter(), null!, new NoModels(), executer, () => null!, Persister(),
                new ExistingEquipmentLabel(), () => new Provider(Builder<ExistingEquipment>(), Persister(), user), Builder<ExistingEquipment>(), null!, null!, null!);
            await dialog.LoadAsync(item);
            Assert.Equal(Language.GetLang("LANG_EXISTING_EQUIPMENT") + ": Old", dialog.Title);
            var room = Row(dialog.Properties, "custom_room_attribute");
            Assert.Equal("ee Office", ((Room)room.Value).FunctionNumberAndName);
            Assert.False(room.IsReadOnly);
            Row(dialog.Properties, "article_name").Value = "New";
            dialog.Properties.PropertyVM.Properties.Single(row => row.Definition is DisplayableCommandAttributeDefinition<Article>).Value = Builder<Article>().GetItem(stool);
            Assert.Null(room.Value);
            Assert.False(room.IsReadOnly);
            Assert.Equal(0, item.QuantityId);
            // Only a user with write rights on items may save.
            user.EquipmentRights = PermissionLevel.Read;
            Assert.False(dialog.SaveCommand.CanExecute(null));
            user.EquipmentRights = PermissionLevel.Write;
            await dialog.SaveCommand.ExecuteAsync(null, default);
            Assert.Equal(1, Scalar($"SELECT count(*) FROM article_existing_equipment WHERE id = {id} AND article_name = 'New' AND article_id = {stool} AND quantity_id = 0"));
        }
    }
}
