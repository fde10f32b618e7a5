/*
 * Dynamic-GUI data item and its mapper, which reads from a view and writes to a table.
 */
using Domain.DynGui;

namespace Domain.ExistingEquipments
{
	public class ExistingEquipmentData : DynGuiData
	{
		public ExistingEquipmentData()
		{
		}
	}

	public class ExistingEquipmentDataMapper : DynGuiDataMapper<ExistingEquipmentData>
	{
		public ExistingEquipmentDataMapper()
			: base("existing_article_data_view", "existing_article_data")
		{
		}
	}
}
