using Frontend.WPF.ViewModel;
using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;
using Reports.Contracts;

namespace Desktop.Reports.Editors
{
    /// <summary>
    /// Edits the label of one property of a report card and writes it back into the given property
    /// DTO on Save.
    /// </summary>
    public class CardPropertyViewModel : ViewModelBase
    {
        private readonly CardPropertyInfoDto property;
        private readonly AttributeDefinition attribute;
        private string label;

        /// <summary>The caller has made sure the attribute has a descriptor.</summary>
        public CardPropertyViewModel(CardPropertyInfoDto property, AttributeDefinition attribute, IAttributeDescriptor descriptor)
        {
            this.property = property;
            this.attribute = attribute;
            Label = property.Label?.Value?.Value;
        }

        public string PropertyStringId => attribute.StringId;

        public string PropertyLabel => attribute.Label;

        public string Label
        {
            get => label;
            set
            {
                // An empty label falls back to the attribute label, as a table column's header does.
                label = value.IsNullOrEmpty() ? attribute.Label : value;
                Notify();
            }
        }

        /// <summary>Overwrites the label on the DTO passed to the constructor and returns it.</summary>
        public CardPropertyInfoDto Save()
        {
            property.Label = new DynamicLabelDto { Value = new LanguageStringDto(Label), LabelPropertyId = property.Label?.LabelPropertyId };
            return property;
        }
    }
}
