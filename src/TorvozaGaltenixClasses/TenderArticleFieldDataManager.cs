/*
 * Creates TenderArticleFieldData for the current item, from either a query row or a field cache,
 * and registers each one through _Append. Get reads the field data through get_tender_article_data
 * with the item's article id and tender id, so oItem must be a TenderArticle whose Tender is set.
 */
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	   public class TenderArticleFieldDataManager : FieldDataManager
	   {
		
		
		public TenderArticleFieldDataManager(Project oProject) : base (oProject)
		{
		}
		
		
		public override DynamicFieldData Create(SQLQuery oQuery)
		{
		TenderArticleFieldData oFD;
		        
			oFD = new TenderArticleFieldData(oQuery, oProject, oItem);
			return _Append(oFD);
		}
		
		
		public override DynamicFieldData Create(Domain.DynGui.FieldCache oFieldCache)
		{
		TenderArticleFieldData oFD;
		        
			oFD = new TenderArticleFieldData(oFieldCache, oProject, oItem);
			return _Append(oFD);
		}
		
		public override __Array Get(string cFlagNo)
		{
			// The cast throws InvalidCastException if oItem is any other DBItem type.
			TenderArticle oTenderArticle = (TenderArticle) oItem;
			
			return _Get(cFlagNo, "SELECT d.*, f.type FROM get_tender_article_data(?,?) d NATURAL JOIN article_field f ORDER BY flag_no, group_no, group_element_no, field_no", new __Array(new __Usual[]{oTenderArticle.ID, oTenderArticle.Tender.ID}) );
		}
		public override bool MarkElements
	    {
			get {
				return false;
			}
		}
	}
}
