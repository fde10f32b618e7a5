/*
 * Field data manager for existing articles. LoadById creates an ExistingArticle. Get reads rows
 * from the get_existing_article_data database function joined to article_field, and Create wraps
 * each row or cached field as ExistingArticleFieldData. Elements are always marked, and read-only
 * status depends only on the user's equipment rights.
 */
namespace Torvoza.Galtenix.Classes
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::System.Text;
	using global::XSharp;
	using global::Domain.Services.DynGUI;
	
	using Torvoza.Galtenix.Library;

	/// <summary>
	/// The existingarticlefielddatamanager class
	/// </summary>
	public class ExistingArticleFieldDataManager : FieldDataManager, IExistingEquipmentFieldDataManager
	{
		public ExistingArticleFieldDataManager(Project oProject) : base(oProject)
		{
		}


		public override void LoadById(int nID)
		{
			Item = new ExistingArticle(oProject, nID);
		}

		public override DynamicFieldData Create(global::SQLQuery oQuery)
		{
			return _Append(new ExistingArticleFieldData(oQuery, oProject, oItem));
		}

		public override DynamicFieldData Create(Domain.DynGui.FieldCache oFieldCache)
		{
			return _Append(new ExistingArticleFieldData(oFieldCache, oProject, oItem));
		}

		public override __Array Get(string cFlagNo)
		{
			ExistingArticle oItem;

			// The local variable shadows the oItem field; the cast throws if the item is not an
			// ExistingArticle.
			oItem = (ExistingArticle)this.oItem;

			return _Get(cFlagNo, "SELECT * FROM get_existing_article_data(?) d NATURAL JOIN article_field f ORDER BY flag_no, group_no, group_element_no, field_no", new __Array(new __Usual[] { oItem.ID }));
		}

		public override bool MarkElements
		{
			get
			{
				return true;
			}
		}

		public override bool ReadOnly
		{
			get
			{
				// Rights values above 1 make the data read-only: 2 gives true, while 0 or 1 give
				// false.
				return (int)oProject.User.EquipmentRights > 1;
			}
		}

	}

}
