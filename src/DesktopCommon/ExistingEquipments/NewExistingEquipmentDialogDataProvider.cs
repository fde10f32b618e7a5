/*
 * Builds a fixed property layout for the new-equipment dialog: one group with the name, model,
 * manufacturer, registration number and status, each read through the item mapper.
 */
namespace Desktop.Common.ExistingEquipments
{
	using Desktop.Common.Property;
	using Domain;
	using Frontend.Controls.WPF.Property;
	using Infrastructure.Data;
	using Infrastructure.ORM.Property.Mapper;
	using Language.Tables;

	public class NewExistingEquipmentDialogDataProvider : SingleItemDialogDataProvider<ExistingEquipment>
	{
		private readonly IItemPropertyMapper<ExistingEquipment> mapper;

		public NewExistingEquipmentDialogDataProvider(
			ExistingEquipment existingEquipment,
			IDisplayablePropertiesProvider provider,
			IItemPropertyMapper<ExistingEquipment> mapper,
			ISqlExecuter executer)
			: base(existingEquipment, provider, executer)
		{
			this.mapper = mapper;
		}

		public override IDisplayablePropertiesGroupCollection PropertiesGroupCollection
		{
			get
			{
				// The group takes its heading from the Name property's category, so all five rows
				// appear under that one category. Each read of this getter builds a new
				// collection.
				var group = new DisplayablePropertiesGroup(
					this.mapper.GetProperty(x => x.Name)
						.AsDisplayableAttributeDefinition().Category);

				group.AddRow(this.mapper.GetProperty(x => x.Name));
				group.AddRow(this.mapper.GetProperty(x => x.Model));
				group.AddRow(this.mapper.GetProperty(x => x.Manufacturer));
				group.AddRow(this.mapper.GetProperty(x => x.RegistrationNumber));
				group.AddRow(this.mapper.GetProperty(x => x.Status));

				var collection = new DisplayablePropertiesGroupCollection();
				collection.AddGroup(group);
				return collection;
			}
		}
	}
}
