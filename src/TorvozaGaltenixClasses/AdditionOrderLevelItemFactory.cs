/*
 * Turns rows of addition orders in a project into AdditionOrder items. Query selects each addition
 * order joined to its order and tender, filtered by project. Create builds one item from the
 * current row.
 */
namespace Torvoza.Galtenix.Classes
{
	using XSharp;
	using XSharp.RT;
	using Torvoza.Galtenix.Library;
	using static Library_XSharp.Functions;
	using static XSharp.RT.Functions;

	public partial class AdditionOrderLevelItemFactory : LevelItemFactory
	{
		
		public override string Query
		{
			get
			{
				return "SELECT o.order_id, o.agreement_id, o.tender_id, o.name, o.no "+
				"FROM tender_addition_order ao "+
				"JOIN tender_order o USING (order_id, agreement_id, tender_id) "+
				"JOIN tender USING (tender_id) "+
				"WHERE project_id=?";
			}
		}
		
		public override LevelItem Create(SQLQuery oQuery, Project oProject)
		{
			// An empty query gives null rather than an item.
			if (Empty(oQuery))
			{
				return null;
			}
			return new AdditionOrder(
				oQuery.FieldGetByName("order_id"),
				FromDBToString(oQuery.FieldGetByName("no")),
				FromDBToString(oQuery.FieldGetByName("name")),
				oQuery.FieldGetByName("agreement_id"),
				oQuery.FieldGetByName("tender_id"),
				oProject);
		}
		
	}
}
