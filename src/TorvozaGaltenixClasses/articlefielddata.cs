/*
 * Binds dynamic field data to three kinds of records: articles, systems and existing articles.
 * Each InitializeSettings override first lets base _CheckItem accept the item by a type symbol,
 * then sets the key column name, the key value and the data table that the base class works with.
 * An article with a parent is marked as derived, and Load then extends the tooltip with the
 * article number the value came from. Revert acts only for articles, where it calls the database
 * function delete_overwritten_article_data.
 */
using XSharp;
using Torvoza.Galtenix.Library;
using Domain.DynGui;
using Languages;

using static XSharp.RT.Functions;
using static XSharp.Core.Functions;

namespace Torvoza.Galtenix.Classes {
	public class ArticleFieldData : DynamicDerivedFieldData
	{
		///<summary>THIS IS OBSOLETE DON'T USE</summary>
		public ArticleFieldData(SQLQuery oQuery, Project oProject, DBItem oItem)
			: base(oQuery, oProject, oItem, oProject.ArticleTypeWindowCache) {

		}


		public ArticleFieldData(FieldCache oFC, Project oProject, DBItem oItem)
			: base(oFC, oProject, oItem) {

		}

		public override void InitializeSettings(DBItem oItem) {


			// If base _CheckItem rejects the item, the method returns before any key, table or
			// derived flag is set.
			if (!base._CheckItem(oItem, String2Symbol("article"))) {
				return;
			}


			var oUseThisRecord = (Article)oItem;

			// aIdParams and aIdValues pair up by position, and Revert later reads aIdValues[0] as
			// the article ID.
			aIdParams = new __Array { "article_id" };
			aIdValues = new __Array { oUseThisRecord.ID };
			cDataTable = "article_data";


			// Only an article with a parent counts as derived, and only then does Load add tooltip
			// text.
			if (oUseThisRecord.ParentArticle != null) {
				lIsDerived = true;
			}


			// Article data sets this to false itself; the system and existing-article classes
			// leave it alone.
			lDoDeleteIfDataEqualsStdData = false;

		}


		public override bool Load(SQLQuery oQuery) {


			if (!base.Load(oQuery)) {
				return false;
			}


			if (lIsDerived) {
				// A value inherited from an ancestor gets the source article number from the
				// column inherited_from_article_func_no appended to its tooltip.
				if (nMarkType == Infrastructure.DynGUI.MarkType.Derived) {
					cToolTipText += $"{Language.GetLang("LANG_FROM")} {oQuery.FieldGetStringByName("inherited_from_article_func_no")}";
				} else if (nMarkType == Infrastructure.DynGUI.MarkType.Overwritten) {
					// For an overwritten value, the parent's source number is appended in
					// parentheses only when the query returns a non-empty one.
					var cArticleFuncNo = oQuery.FieldGetStringByName("parent_data_from_article_func_no");
					lOverwritten = true;


					if (!Empty(cArticleFuncNo)) {
						cToolTipText += $" ({Language.GetLang("LANG_FROM")} {cArticleFuncNo})";
					}

				}

				// Every derived article's value counts as not from the standard, whatever its mark
				// type.
				lDataIsFromStandard = false;
			}


			return true;


		}

		public override void Revert() {
			var aRevertValue = new __Array{};
			// The order must match the five placeholders: article ID, then flag, group, group
			// element and field numbers.
			AAdd(aRevertValue, aIdValues[0]);
			AAdd(aRevertValue, FlagNo);
			AAdd(aRevertValue, GroupNo);
			AAdd(aRevertValue, GroupElementNo);
			AAdd(aRevertValue, FieldNo);


			// A failed call throws instead of returning false, so callers must handle
			// InvalidOperationException.
			if (!SQLQuery.ExecuteNoneQuery("select delete_overwritten_article_data(?,?,?,?,?)", Library_XSharp.Functions.ToDotNetArray(aRevertValue), false))
				throw new System.InvalidOperationException("The field value could not be reverted.");
		}
	} // class ArticleFieldData

	public class SystemFieldData : DynamicFieldData
	{

		public SystemFieldData(SQLQuery oQuery, Project oProject, DBItem oItem)
			: base(oQuery, oProject, oItem, oProject.ArticleTypeWindowCache) {

		}

		public SystemFieldData(FieldCache oFC, Project oProject, DBItem oItem)
			: base(oFC, oProject, oItem) {

		}

		public override void InitializeSettings(DBItem oItem) {

			if (!base._CheckItem(oItem, String2Symbol("vulcansystem"))) {
				return;
			}


			var oUseThisRecord = (VulcanSystem)oItem;

			aIdParams = new __Array { "system_id" };
			aIdValues = new __Array { oUseThisRecord.ID };
			cDataTable = "system_data";
		}


		public override bool Load(SQLQuery oQuery) {


			if (!base.Load(oQuery)) {
				return false;
			}


			return true;


		}

		public override void Revert() {
			//Article does not revert so system does not revert
		}
	} // class SystemFieldData


	/// <summary>
	/// Existing articles are always treated as derived, and their Revert does nothing.
	/// </summary>
	public class ExistingArticleFieldData : DynamicDerivedFieldData
	{
		public override void Revert() {
		}


		public ExistingArticleFieldData(SQLQuery oQuery, Project oProject, DBItem oItem)
			: base(oQuery, oProject, oItem, oProject.ArticleTypeWindowCache) {

		}


		public ExistingArticleFieldData(FieldCache oFC, Project oProject, DBItem oItem)
			: base(oFC, oProject, oItem) {

		}




		public override void InitializeSettings(DBItem oItem) {
			if (!base._CheckItem(oItem, String2Symbol("existingarticle"))) {
				return;
			}
			var oUseThisRecord = (ExistingArticle)oItem;

			aIdParams = new __Array { "existing_article_id" };
			aIdValues = new __Array { oUseThisRecord.ID };
			cDataTable = "existing_article_data";


			lIsDerived = true;
		}
	} // class ExistingArticleFieldData
} // Namespace Torvoza.Galtenix.Classes
