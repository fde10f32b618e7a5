/*
 * Feeds the edit dialog the displayable properties of one existing equipment item; the provider is
 * loaded once at construction, and the grouped result is read from it on each property access.
 */
namespace Desktop.Common.ExistingEquipments
{
	using Desktop.Common.Property;
	using Domain;
	using Frontend.Arguments;
	using Frontend.Controls.WPF.Property;
	using Infrastructure.Data;

	public class EditExistingEquipmentDialogDataProvider : SingleItemDialogDataProvider<ExistingEquipment>
	{
		private readonly IDisplayablePropertiesProvider provider;

		public EditExistingEquipmentDialogDataProvider(
			ExistingEquipment existingEquipment,
			IDisplayablePropertiesProvider provider,
			ISqlExecuter executer)
			: base(existingEquipment, provider, executer)
		{
			this.provider = provider;
			// Loading here means the getter below reads data already tied to this item.
			this.provider.Load(existingEquipment);
		}

		public override IDisplayablePropertiesGroupCollection PropertiesGroupCollection
		{
			get { return this.provider.GetDisplayablePropertiesGroupCollection(); }
		}
	}
}
