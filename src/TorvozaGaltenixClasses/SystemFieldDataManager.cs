/*
 * Field data manager for system data. Get reads system_data rows with their type from system_field
 * for the item's ID, sorted by flag, group, element and field. Create wraps rows or cached fields
 * as SystemFieldData, and elements are never marked.
 */
namespace Torvoza.Galtenix.Classes
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::System.Text;
	using Torvoza.Galtenix.Library;
	using global::XSharp;
	using global::Domain.Services.DynGUI;


	public class SystemFieldDataManager : FieldDataManager
	{

		public SystemFieldDataManager(Project oProject)
			: base(oProject)
		{
		}

		public override bool MarkElements
		{
			get
			{
				return false;
			}
		}

		public override DynamicFieldData Create(global::SQLQuery oQuery)
		{
			return _Append(new SystemFieldData(oQuery, oProject, oItem));
		}

		public override DynamicFieldData Create(Domain.DynGui.FieldCache oFieldCache)
		{
			return _Append(new SystemFieldData(oFieldCache, oProject, oItem));
		}

		public override __Array Get(string cFlagNo)
		{
			string cSql;

			cSql = "SELECT d.*, f.type FROM system_data d NATURAL JOIN system_field f WHERE system_id=? ORDER BY flag_no, group_no, " +
				"group_element_no, field_no";
			// The item's ID fills the single system_id placeholder, so oItem must be set before
			// Get is called.
			return _Get(cFlagNo, cSql, new __Array(new __Usual[] { oItem.ID }));
		}

	}
}
