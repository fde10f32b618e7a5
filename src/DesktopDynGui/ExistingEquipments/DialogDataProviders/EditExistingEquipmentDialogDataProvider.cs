/*
 * Supplies the edit dialog for an existing equipment item with its property groups. It loads the
 * item into the shared properties provider once, at construction, and then returns that provider's
 * group collection on each read.
 */
using Desktop.Common.Property;
using Domain;
using Frontend.Controls.WPF.Property;
using Infrastructure.ORM;

namespace Desktop.DynGui.ExistingEquipments.DialogDataProviders
{
    public class EditExistingEquipmentDialogDataProvider : SingleItemDialogDataProvider<ExistingEquipment>
    {
        private readonly IDisplayablePropertiesProvider provider;

        public EditExistingEquipmentDialogDataProvider
        (
            ExistingEquipment existingEquipment,
            IDisplayablePropertiesProvider provider,
            IDbItemBuilder<ExistingEquipment> builder
        ) : base(existingEquipment, provider, builder)
        {
            this.provider = provider;
            // The item is loaded once here, before any read of PropertiesGroupCollection, because
            // that getter only asks the provider for its groups.
            provider.Load(existingEquipment);
        }
        
        public override IDisplayablePropertiesGroupCollection PropertiesGroupCollection =>
            provider.GetDisplayablePropertiesGroupCollection();
    }
}
