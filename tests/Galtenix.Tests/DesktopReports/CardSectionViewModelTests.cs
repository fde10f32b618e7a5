using Desktop.Reports;
using Desktop.Reports.Editors;
using Domain;
using Infrastructure.ORM.Attribute;
using Reports.Contracts;
using Xunit;

namespace Galtenix.Tests.DesktopReports
{
    /// <summary>
    /// The card section editor: its label from the properties' labels, and the properties whose
    /// attribute the entity no longer has, which the editor leaves out and so drops on save.
    /// </summary>
    public class CardSectionViewModelTests
    {
        private sealed class Attributes : IContentSectionAttributeService
        {
            private readonly AttributeDefinition number = new CustomGetSetAttributeDefinition<Room>($"Room number", $"", "number");

            public AttributeDefinition FindAttribute(string propertyId) => propertyId == "number" ? number : null;

            public IAttributeDescriptor FindAttributeDescriptor(string stringId) => new AttributeDescriptor(number);

            public bool AddRemoveProperties(IList<CardPropertyViewModel> properties) => false;

            public bool AddRemoveColumns(IList<ListColumnViewModel> columns) => false;
        }

        private static CardPropertyInfoDto Property(string id, string label) =>
            new() { Value = new PropertyDto { PropertyId = id }, Label = new DynamicLabelDto { Value = label } };

        [Fact]
        public void Labels_are_joined_and_cut_and_properties_without_an_attribute_are_dropped_on_save()
        {
            var card = new CardSectionDto
            {
                Properties = new[] { Property("number", "Room number"), Property("gone", "Function"), Property("number", "Responsible person") },
            };

            var editor = new CardSectionViewModel(card, new Attributes());
            editor.Save();

            Assert.Equal("Room number, Function, Responsib...", editor.Label);
            Assert.True(editor.Editable);
            Assert.Equal(new[] { "Room number", "Responsible person" }, card.Properties.Select(p => p.Label.Value.Value));

            // A property without a label adds nothing to the joined label; a lone Data property has
            // no value and gives no label.
            var unlabeled = new CardSectionDto { Properties = new[] { Property("number", "Room number"), new CardPropertyInfoDto { Value = new PropertyDto { PropertyId = "number" } } } };
            Assert.Equal("Room number", new CardSectionViewModel(unlabeled, new Attributes()).Label);
            var data = new CardSectionViewModel(new CardSectionDto { Properties = new[] { new CardPropertyInfoDto { Data = new EntityDataDto() } } }, new Attributes());
            Assert.Equal(string.Empty, data.Label);
            Assert.False(data.Editable);
        }
    }
}
