/*
 * Field data manager for an offered article that reads its field rows through
 * get_offered_article_data instead of the get_offered_article_data2 used by its base class;
 * creation is inherited.
 */
namespace Torvoza.Galtenix.Classes
{
	using XSharp;
	using XSharp.RT;
	using Domain;

	public class OfferedArticleFieldDataLimitedManager : global::Torvoza.Galtenix.Classes.OfferedArticleFieldDataManager
	{
		public OfferedArticleFieldDataLimitedManager(Project oProject) : 
				base(oProject)
		{
		}
		
		public override __Array Get(string cFlagNo)
		{
			OfferedArticle oArticle	= (OfferedArticle)oItem;	
			return _Get(cFlagNo, "SELECT * FROM get_offered_article_data(?) d NATURAL JOIN article_field f ORDER BY flag_no, group_no, group_element_no, field_no", new __Array(new __Usual[]{ oArticle.ID }));
		}
		
	}
}
