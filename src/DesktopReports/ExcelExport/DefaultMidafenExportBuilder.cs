using System.Collections.Generic;
using Desktop.Reports.CustomSources.Midafen;
using Domain;

namespace Desktop.Reports.ExcelExport
{
	/// <summary>
	/// Builds the standard spreadsheet export over MidafenSystemOrComponent: one editable sheet with
	/// one data source and a fixed column set.
	/// </summary>
	public class DefaultMidafenExportBuilder
	{
		public global::Domain.ExcelExport Build()
		{
			var export = new BuiltInExcelExport { Name = Languages.Language.GetLang("LANG_MIDAFEN") };

			var page = new ExcelExportPage
			{
				Export = export,
				Position = 1,
				IsEditable = true,
				StartingRow = 1,
				StartingColumn = 1,
				SheetName = Languages.Language.GetLang("LANG_SHEET")
			};

			var dataSource = new ExcelExportDataSource()
			{
				Page = page,
				IsEditable = true,
				TargetTypeName = NameToTypeMapping.GetNameForType<MidafenSystemOrComponent>(),
				Name = export.Name
			};

			// Each entry is an "s|" prefix plus a column name registered by
			// MidafenSystemOrComponentMapper. A name the mapper does not define has no attribute to
			// resolve to.
			dataSource.Columns = new string[]
			{
				"s|sys_class",
				"s|number",
				"s|item_name",
				"s|description",
				"s|location_description",
				"s|quantity",
				"s|quantity_unit",
				"s|room_id_room_func_no",
				"s|room_id_arcitect_no",
				"s|room_id_user_room_no",
				"s|contract_no",
				"s|contract_name",
				"s|ns3420_code",
				"s|ns3420_text",
				"s|standard_comp_name",
				"s|product_name",
				"s|alternative_no",
				"s|manufacturer_name",
				"s|supplier_name"
			};

			page.DataSources = new List<ExcelExportDataSource> { dataSource };

			export.Pages = new List<ExcelExportPage> { page };

			return export;
		}
	}
}
