using Desktop.Common.DisplayProperties;
using Desktop.DynGui.ExistingEquipments.DialogDataProviders;
using Desktop.DynGui.ExistingEquipments.PropertyChangedActions;
using Domain;
using Frontend.WPF.Property;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Property.Model;
using Languages;
using Xunit;

namespace Galtenix.Tests.DesktopDynGui
{
    /// <summary>
    /// The rows of the Existing Equipment dialog and the rules between its article, room
    /// and quantity.
    /// </summary>
    public class ExistingEquipmentPropertiesTests
    {
        private sealed class Statuses(params ExistingEquipmentStatus[] statuses) : IItemCache
        {
            public IEnumerable<T> Items<T>() where T : DbParametricItem, new() => statuses.Cast<T>();
            public void Preload<T>() where T : DbParametricItem, new() { }
            public bool ClearCache<T>() where T : DbParametricItem, new() => false;
        }

        private sealed class Row(IDisplayablePropertyDefinition definition, object? value) : IProperty
        {
            public IDisplayablePropertyDefinition Definition { get; } = definition;
            public object? Value { get; set; } = value;
            public int ReadOnlyRefreshes { get; private set; }
            public void RefreshReadOnly() => ReadOnlyRefreshes++;
        }

        [Fact]
        public void A_new_item_shows_name_model_maker_registration_number_and_a_status_choice_in_one_group()
        {
            var inUse = new ExistingEquipmentStatus { Name = "In use" };
            var scrapped = new ExistingEquipmentStatus { Name = "Scrapped" };
            var mapper = ItemPropertyMapperFactory.CreateNew().Get<ExistingEquipment>();
            var item = new ExistingEquipment();

            var dialog = new NewExistingEquipmentDialogDataProvider(item, null!, mapper, null!, new Statuses(inUse, scrapped));

            var group = Assert.Single(dialog.PropertiesGroupCollection.Groups);
            Assert.Equal(Language.GetLang("LANG_GENERAL_MARKS"), group.Category);
            Assert.Equal(new[] { "article_name", "article_model", "manufacture", "registration_no", "Status" },
                dialog.PropertiesGroupCollection.Definitions.Select(d => d.Id));

            var status = Assert.IsType<DisplayableRelationOptionsAttributeDefinition<ExistingEquipment, ExistingEquipmentStatus>>(group.Rows[4][0]);
            Assert.Equal(new object[] { string.Empty, inUse, scrapped }, status.ValueChoices);
            item.SetValue(status, scrapped);
            Assert.Same(scrapped, item.Status);
            Assert.Equal("Scrapped", item.GetValue(mapper.GetDbProperty(x => x.Status)));
        }

        [Fact]
        public void Clearing_the_article_empties_and_locks_the_room_and_clearing_the_room_drops_the_quantity()
        {
            var item = new ExistingEquipment { QuantityId = 7 };
            var roomCleared = false;
            var roomDefinition = new CustomGetSetAttributeDefinition<ExistingEquipment>(Language.Get("LANG_ROOM"), Language.Get("LANG_ROOM"), "custom_room_attribute")
            {
                SetValueAction = (_, value) => roomCleared = value == null,
                IsReadOnly = true
            };
            var articleDefinition = ItemPropertyMapperFactory.CreateNew().Get<ExistingEquipment>().GetProperty(x => x.Name);
            var onArticle = new UpdateRoomFieldOnArticleChange(articleDefinition, roomDefinition, item);
            var onRoom = new UpdateQuantityOnRoomRemoved(roomDefinition, item);
            var article = new Row(articleDefinition, new Article());
            var room = new Row(roomDefinition, new Room());

            onArticle.SourceChanged(article, room, new[] { article }, isSaving: false, hasChanged: true);
            Assert.False(roomDefinition.IsReadOnly);
            Assert.False(onArticle.PropertyShouldNowBeReadOnly);
            Assert.Null(room.Value);

            article.Value = null;
            onArticle.SourceChanged(article, room, new[] { article }, isSaving: false, hasChanged: true);
            Assert.True(roomCleared);
            Assert.True(onArticle.PropertyShouldNowBeReadOnly);
            Assert.Equal(2, room.ReadOnlyRefreshes);

            onRoom.SourceChanged(room, room, new[] { room }, isSaving: true, hasChanged: true);
            Assert.Equal(7, item.QuantityId);
            onRoom.SourceChanged(room, room, new[] { room }, isSaving: false, hasChanged: true);
            Assert.Equal(0, item.QuantityId);
            Assert.True(onRoom.PropertyShouldNowBeReadOnly);
        }
    }
}
