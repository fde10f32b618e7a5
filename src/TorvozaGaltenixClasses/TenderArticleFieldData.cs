/*
 * Dynamic field data for a tender article that always reports itself read-only. InitializeSettings
 * acts only when the item passes _CheckItem with h._tenderarticle, and then clears the id
 * parameters, the id values and the data table name.
 */
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	   public class TenderArticleFieldData : DynamicFieldData
	   {
		
		
		public override bool ReadOnly
		{
			get 
			{
				return true;
			}
		}
		
		
		/// <summary>
		/// The query-based constructor also hands the project's ArticleTypeWindowCache to the base.
		/// </summary>
		public TenderArticleFieldData(SQLQuery oQuery, Project oProject, DBItem oItem) : base(oQuery, oProject, oItem, oProject.ArticleTypeWindowCache)
		{
		}
		
		public TenderArticleFieldData(Domain.DynGui.FieldCache oFC, Project oProject, DBItem oItem) : base(oFC, oProject, oItem)
		{
			
		}
		
		public override void InitializeSettings( DBItem oItem )
		{
			if( !_CheckItem(oItem, h._tenderarticle) )
				return;
			
			aIdParams = new __Array( );
			aIdValues = new __Array(  );
			
			cDataTable = "";
			
			
			
		}
		
	}
}
