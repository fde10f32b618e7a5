/*
 * Manages the dynamic field data of an offered article. Both Create overloads wrap the current
 * item in OfferedArticleFieldData and register it through _Append. Get loads the rows for one flag
 * number, ordered by flag, group, element and field.
 */
namespace Torvoza.Galtenix.Classes
{
	using XSharp;
	using XSharp.RT;
	using Domain;

	public class OfferedArticleFieldDataManager : global::Torvoza.Galtenix.Classes.FieldDataManager
	{
		public OfferedArticleFieldDataManager(Project oProject) : 
				base(oProject)
		{
		}
		
		public override DynamicFieldData Create(SQLQuery oQuery)
		{
			return _Append(new OfferedArticleFieldData(oQuery, oProject, oItem));	
		}
		
		public override DynamicFieldData Create(global::Domain.DynGui.FieldCache oFieldCache)
		{
			return _Append(new OfferedArticleFieldData(oFieldCache, oProject, oItem));	
		}
		
		public override __Array Get(string cFlagNo)
		{
			// oItem must be an OfferedArticle; its id is the only query parameter.
			OfferedArticle oArticle	= (OfferedArticle)oItem;	
			return _Get(cFlagNo, "SELECT * FROM get_offered_article_data2(?) d NATURAL JOIN article_field f ORDER BY flag_no, group_no, group_element_no, field_no", new __Array(new __Usual[]{ oArticle.ID }));
		}
		
		public override bool MarkElements
		{ 
			get
			{
				return true;
			}
		}
	}
}
