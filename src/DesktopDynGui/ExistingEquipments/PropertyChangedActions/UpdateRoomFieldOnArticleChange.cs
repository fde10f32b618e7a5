/*
 * Keeps an existing equipment item's room field in step with its article field. Any article change
 * outside a save empties the room field. With no article, the room is also written to the item as
 * null and the field becomes read-only, while picking an article unlocks it. On load, the current
 * article comes from the first related property.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;
using Frontend.Controls.WPF.Property;
using Frontend.WPF.Property;
using Infrastructure.ORM.Attribute;
using Infrastructure.Property.Model;

namespace Desktop.DynGui.ExistingEquipments.PropertyChangedActions
{
    internal class UpdateRoomFieldOnArticleChange : IPropertyChangedAction
    {
        private readonly ExistingEquipment item;
        private readonly CustomGetSetAttributeDefinition<ExistingEquipment> targetDefinition;

        public UpdateRoomFieldOnArticleChange
        (
            IDisplayableAttributeDefinition sourceDefinition,
            CustomGetSetAttributeDefinition<ExistingEquipment> targetDefinition,
            ExistingEquipment item
        )
        {
            this.item = item;
            SourceDefinitions = new List<IDisplayableAttributeDefinition> {sourceDefinition};
            this.targetDefinition = targetDefinition;
        }

        public IEnumerable<IDisplayableAttributeDefinition> SourceDefinitions { get; }
        public IDisplayableAttributeDefinition TargetDefinition => targetDefinition;
        public bool PropertyShouldNowBeReadOnly { get; set; }
        public Article SourceArticle { get; private set; }

        public void SourceChanged(IProperty source, IProperty target, IEnumerable<IProperty> relatedProperties, bool isSaving, bool hasChanged)
        {
            if (isSaving) return;
            
            // The direct cast means the source must hold an Article or null; any other type would
            // throw here.
            SourceArticle = (Article) source.Value;
            PropertyShouldNowBeReadOnly = source.Value == null;
            target.Value = null;

            // A cleared article writes null to the item through the definition's setter. Otherwise
            // the target's definition is cast back so its read-only override can be lifted.
            if (source.Value == null)
                targetDefinition.SetValueAction(item, null);
            else
                ((CustomGetSetAttributeDefinition<ExistingEquipment>) target.Definition).OverrideIsReadOnly(false);

            // This runs last so the field picks up both the new flag and any override set above.
            target.RefreshReadOnly();
        }

        public void PropertyHasBeenLoaded(IProperty target, IEnumerable<IProperty> relatedProperties)
        {
            SourceArticle = relatedProperties.FirstOrDefault()?.Value as Article;
        }
    }
}
