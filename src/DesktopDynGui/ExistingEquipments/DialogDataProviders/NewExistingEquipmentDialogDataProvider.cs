/*
 * Builds the property layout for a dialog that creates a new existing equipment item. It works
 * from the property mapper, while the displayable properties provider goes only to the base class.
 * Each read of PropertiesGroupCollection builds a fresh collection with a single group: four plain
 * properties, then a status picker whose choices come from the item cache.
 */
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.ORM;
using Desktop.Common.DisplayProperties;
using Desktop.Common.Property;
using Domain;
using Frontend.Controls.WPF.Property;
using Infrastructure;
using Infrastructure.Extensions;

namespace Desktop.DynGui.ExistingEquipments.DialogDataProviders
{
    public class NewExistingEquipmentDialogDataProvider : SingleItemDialogDataProvider<ExistingEquipment>
    {
        private readonly IItemPropertyMapper<ExistingEquipment> mapper;
        private readonly IItemCache itemCache;

        public NewExistingEquipmentDialogDataProvider
        (
            ExistingEquipment existingEquipment,
            IDisplayablePropertiesProvider provider,
            IItemPropertyMapper<ExistingEquipment> mapper,
            IDbItemBuilder<ExistingEquipment> builder,
            IItemCache itemCache) : base(existingEquipment, provider, builder)
        {
            this.mapper = mapper;
            this.itemCache = itemCache;
        }
        
        public override IDisplayablePropertiesGroupCollection PropertiesGroupCollection
        {
            get
            {
                // The group is titled with the Name property's category, and every row below is
                // added to this one group.
                var generalCategory = new DisplayablePropertiesGroup
                (
                    mapper.GetProperty(x => x.Name).AsDisplayableAttributeDefinition().Category
                );
                
                generalCategory.AddRow(mapper.GetProperty(x => x.Name));
                generalCategory.AddRow(mapper.GetProperty(x => x.Model));
                generalCategory.AddRow(mapper.GetProperty(x => x.Manufacturer));
                generalCategory.AddRow(mapper.GetProperty(x => x.RegistrationNumber));

                // Status is offered as a combo box of the ExistingEquipmentStatus items in the
                // cache, each shown by its Name, and the cache is queried again on every read.
                generalCategory.AddRow
                (
                    mapper.GetRelationAsComboBox
                        (x => x.Status, y => y.Name, itemCache.Items<ExistingEquipmentStatus>().AsList(), true)
                );

                var groupCollection = new DisplayablePropertiesGroupCollection();
                groupCollection.AddGroup(generalCategory);
                return groupCollection;
            }
        }
    }
}
