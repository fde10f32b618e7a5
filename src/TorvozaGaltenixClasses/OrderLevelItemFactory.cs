/*
 * Lists a project's orders as level items: Query selects each order of the project that is not an
 * addition order, and Create turns one result row into an Order.
 */
using Domain.DynGui;
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class OrderLevelItemFactory : LevelItemFactory
	{
		public override string Query
		{
			get
			{
				// NOT EXISTS drops any order that also appears in tender_addition_order for the
				// same tender and agreement.
				return "SELECT o.order_id, o.agreement_id, o.tender_id, o.name, o.no FROM tender_order o JOIN tender USING (tender_id) WHERE project_id =? AND NOT EXISTS (SELECT * FROM tender_addition_order ao WHERE o.order_id=ao.order_id AND o.tender_id=ao.tender_id AND o.agreement_id=ao.agreement_id ) ORDER BY o.no, o.name";
			}
		}

		public override LevelItem Create(SQLQuery oQuery, Project oProject)
		{
			if (Empty(oQuery))
			{
				return null;
			}

			return new Order(oQuery.FieldGetByName("order_id"), FromDBToString(oQuery.FieldGetByName("no")), FromDBToString(oQuery.FieldGetByName("name")), oQuery.FieldGetByName("agreement_id"), oQuery.FieldGetByName("tender_id"), oProject);
		}
	}
}
