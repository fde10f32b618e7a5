/*
 * Tracks which Article an ExistingEquipment's source property holds and resets the dependent
 * target property when it changes. Outside a save, a change records the article, clears the
 * displayed target value, then either clears the item's field through the target setter (no
 * article) or lifts the target definition's read-only override (article chosen), and finally
 * refreshes the target's read-only state. On load, only the article is recorded.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;
using Frontend.Controls.WPF.Property;
using Frontend.WPF.Property;
using Infrastructure.ORM.Attribute;
using Infrastructure.Property.Model;

namespace Desktop.Common.ExistingEquipments
{
    internal class UpdateRoomFieldOnArticleChange : IPropertyChangedAction
    {
        private readonly ExistingEquipment item;
        private readonly CustomGetSetAttributeDefinition<ExistingEquipment> targetDefinition;

        public UpdateRoomFieldOnArticleChange(IDisplayableAttributeDefinition sourceDefinition,
            CustomGetSetAttributeDefinition<ExistingEquipment> targetDefinition, ExistingEquipment item)
        {
            this.item = item;
            SourceDefinitions = new List<IDisplayableAttributeDefinition> { sourceDefinition };
            this.targetDefinition = targetDefinition;
        }

        public IEnumerable<IDisplayableAttributeDefinition> SourceDefinitions { get; }
        public IDisplayableAttributeDefinition TargetDefinition => targetDefinition;

        public bool PropertyShouldNowBeReadOnly { get; set; }
        public Article SourceArticle { get; private set; }

        public void SourceChanged(IProperty source, IProperty target, IEnumerable<IProperty> relatedProperties,
            bool isSaving, bool hasChanged)
        {
            // A save also reports changes here; returning early keeps saving from wiping the
            // target.
            if (isSaving)
            {
                return;
            }

            // A non-null value that is not an Article throws here.
            SourceArticle = (Article)source.Value;

            PropertyShouldNowBeReadOnly = source.Value == null;

            //Start by setting value to null always.
            target.Value = null;

            if (source.Value == null)
            {
                // The setter also clears the item's stored value, not just the displayed one.
                targetDefinition.SetValueAction.Invoke(item, null);
            }
            else
            {
                ((CustomGetSetAttributeDefinition<ExistingEquipment>)target.Definition).OverrideIsReadOnly(false);
            }

            target.RefreshReadOnly();
        }

        public void PropertyHasBeenLoaded(IProperty target, IEnumerable<IProperty> relatedProperties)
        {
            // An empty related list or a non-Article value leaves this null.
            SourceArticle = relatedProperties.FirstOrDefault()?.Value as Article;
        }
    }
}
