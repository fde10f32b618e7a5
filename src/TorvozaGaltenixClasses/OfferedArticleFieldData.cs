/*
 * Dynamic field data for one offered article. It is built either from a query row with the
 * project's article type window cache or from a field cache. InitializeSettings keys it to the
 * offered_article_data table by offered_article_id.
 */
namespace Torvoza.Galtenix.Classes
{
	using XSharp;
	using XSharp.RT;
	using Domain;
	using Torvoza.Galtenix.Library;

	public class OfferedArticleFieldData : global::Torvoza.Galtenix.Classes.DynamicDerivedFieldData
	{
		public OfferedArticleFieldData(SQLQuery oQuery, Project oProject, DBItem oItem) : 
				base(oQuery,  oProject, oItem, oProject.ArticleTypeWindowCache)
		{
		}
		
		public OfferedArticleFieldData(global::Domain.DynGui.FieldCache oFC, Project oProject, DBItem oItem) : 
				base( oFC,  oProject,  oItem)
		{
		}
		
		public override void InitializeSettings(DBItem oItem)
		{
			
			// Items that fail the offered article check leave these settings unset.
			if (!_CheckItem(oItem, global::h._offeredarticle))
			{
				return;
			}
			OfferedArticle oArticle	= (OfferedArticle)oItem;	
			aIdParams					= new __Array(new __Usual[]{ "offered_article_id" });	
			aIdValues					= new __Array(new __Usual[]{ oArticle.ID });	
			cDataTable					= "offered_article_data";	
			lIsDerived					= true;	
			return;
		
		}
		
		public override void Revert()
		{
			return;
		}
		
	}
}
