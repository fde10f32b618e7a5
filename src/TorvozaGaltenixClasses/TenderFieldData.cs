/*
 * Supplies dynamic-field settings for a Tender. Built from a query, it uses the project's tender
 * window cache, and InitializeSettings points reads and writes at the tender_data table.
 */
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	   public class TenderFieldData : DynamicFieldData
	   {
		
		
		public TenderFieldData(SQLQuery oQuery, Project oProject, DBItem oItem) : base(oQuery, oProject, oItem, oProject.TenderWindowCache)
		{
		}
		
		public TenderFieldData(Domain.DynGui.FieldCache oFC, Project oProject, DBItem oItem) : base(oFC, oProject, oItem)
		{
			
		}
		
		public override void InitializeSettings( DBItem oItem )
		{
		
			// Items that fail this check keep their current settings, and the cast below is never
			// reached for them.
			if( !_CheckItem(oItem, h._tender) )
				return;
			
			Tender oTender = (Tender) oItem;
			
			// Rows in tender_data are keyed by tender_id alone, which takes this tender's ID.
			aIdParams = new __Array( new __Usual[]{ "tender_id" } );
			aIdValues = new __Array( new __Usual[]{ oTender.ID } );
			
			cDataTable = "tender_data";
			
			
		}
		
	   }
}
