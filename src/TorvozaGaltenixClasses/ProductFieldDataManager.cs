namespace Torvoza.Galtenix.Classes
{
	using XSharp;
	using XSharp.RT;
	using Domain;
	using Domain.Services.DynGUI;
	using Torvoza.Galtenix.ORM;

	/// <summary>
	/// The Product Field Data manager.
	/// </summary>
	public class ProductFieldDataManager : OfferedArticleFieldDataManager, IProductFieldDataManager
	{
		public ProductFieldDataManager(Project oProject) : 
				base(oProject)
		{
		}
		
		public override __Array Get(string cFlagNo)
		{
			OfferedArticle oArticle	= (OfferedArticle)oItem;	
			// The article and tender IDs are passed along with the offered article ID, unlike the
			// base manager's query.
			return _Get(cFlagNo, "SELECT * FROM get_offered_article_data(?,?,?) d NATURAL JOIN article_field f ORDER BY flag_no, group_no, group_element_no, field_no", new __Array(new __Usual[]{ oArticle.ID, oArticle.ArticleId, oArticle.TenderId }));
		}
		/// <summary>
		/// Sets the Item property with a OfferedArticle with an id that is the oItem of fieldata manager
		/// </summary>
		/// <param name="nID">The ID of a Product</param>
		public override void LoadById(int nID)
		{
			Product product = DbItemMapperBuilder.Create<Product>().GetItem(nID);
			// The product ID is reused as the offered article ID, with no offer.
			OfferedArticle oOfferedArticle = new OfferedArticle(nID, oProject, null, new Article(product.ArticleId, oProject));
			if(product.TenderId.HasValue){
				oOfferedArticle.TenderId = product.TenderId.Value;
			}
			// Editing is allowed only when the product is not read-only for the current user.
			oOfferedArticle.Editable = !product.IsReadOnly(oProject.CurrentUser);
			Item = oOfferedArticle;
		}
	}

}
