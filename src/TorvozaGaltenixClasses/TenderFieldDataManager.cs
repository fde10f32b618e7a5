/*
 * Creates TenderFieldData for a tender item from a query row or a field cache and registers each
 * one through _Append. Get reads tender_data joined with purchase_field for the item's id.
 */
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	   public class TenderFieldDataManager : FieldDataManager
	   {
		
		
		public TenderFieldDataManager(Project oProject) : base (oProject)
		{
		}
		
		
		public override DynamicFieldData Create(SQLQuery oQuery)
		{
		TenderFieldData oFD;
		        
			oFD = new TenderFieldData(oQuery, oProject, oItem);
			return _Append(oFD);
		}
		
		
		public override DynamicFieldData Create(Domain.DynGui.FieldCache oFieldCache)
		{
		TenderFieldData oFD;
		        
			oFD = new TenderFieldData(oFieldCache, oProject, oItem);
			return _Append(oFD);
		}
		
		public override __Array Get(string cFlagNo)
		{
			// The rows are ordered by flag, group, group element and field number, the same
			// ordering the tender article manager uses.
			return _Get(cFlagNo, "SELECT d.*, f.type FROM tender_data d NATURAL JOIN purchase_field f WHERE tender_id=? ORDER BY flag_no, group_no, group_element_no, field_no", new __Array(new __Usual[]{oItem.ID}));
		}
		public override bool MarkElements
	    {
			get {
				return false;
			}
		}
	   }
}
