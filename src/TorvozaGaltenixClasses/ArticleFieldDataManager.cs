/*
 * Loads and builds the dynamic field data of an article. LoadById creates the Article item. Get
 * reads the article's article_data rows together with the parent article's row for the same flag,
 * group, element and field, so each row carries the standard value and whether one exists. Create
 * wraps each query row or cached field in an ArticleFieldData and passes it to _Append.
 * FlagIsReadOnly adds the user's per-flag restriction on top of the manager's ReadOnly.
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
	/// The articlefielddatamanager class
	/// </summary>
	public class ArticleFieldDataManager : FieldDataManager, IArticleFieldDataManager
	{

		public override void LoadById(int nID)
		{
			// Builds the Article for nID with this manager's project and assigns it through the
			// Item property; the last two arguments are passed as null and true.
			Item = new Article(nID, oProject, null, true);
		}

		public override bool MarkElements
		{
			get
			{
				// Elements are marked only when the article has a parent article, which is the
				// only case in which Get's parent_data join can match rows.
				return ((Article)oItem).ParentArticle != null;
			}
		}


		public override DynamicFieldData Create(global::SQLQuery oQuery)
		{
			// Both Create overloads bind the new field data to the current project and item, and
			// return whatever _Append returns.
			return _Append(new ArticleFieldData(oQuery, oProject, oItem));
		}

		public override DynamicFieldData Create(Domain.DynGui.FieldCache oFieldCache)
		{
			return _Append(new ArticleFieldData(oFieldCache, oProject, oItem));
		}

		public override __Array Get(string cFlagNo)
		{
			string cSql;

			// tablename is 'article_data' for own rows and 'inherited_data' when inherited_from is
			// set; DynamicDerivedFieldDataCommon.Load compares it with its data table.
			// has_std_data is true only for own rows that have a parent row. parent_data_from
			// points to the parent's inherited_from if set, otherwise to the parent article
			// itself.
			cSql = "SELECT d.*, f.type, " +
					"CASE WHEN d.inherited_from IS NULL THEN 'article_data' ELSE 'inherited_data' END AS tablename, " +
					"f.read_only, " +
					"parent_data.article_id IS NOT NULL AND d.inherited_from IS NULL AS has_std_data, " +
					"parent_data.text_data AS std_text_data, " +
					"parent_data.numeric_data AS std_numeric_data, " +
					"parent_data.logical_data AS std_logical_data, " +
					"parent_data.html_data AS std_html_data, " +
					"inherited_from.article_func_no AS inherited_from_article_func_no, " +
					"parent_data_from.article_func_no AS parent_data_from_article_func_no " +
				"FROM article_data d NATURAL JOIN article_field f " +
				"JOIN article a ON (a.article_id = d.article_id) " +
				"LEFT JOIN article_data parent_data ON (" +
				"parent_data.article_id = a.parent_id AND " +
				"parent_data.flag_no = d.flag_no AND " +
				"parent_data.group_no = d.group_no AND " +
				"parent_data.group_element_no = d.group_element_no AND " +
				"parent_data.field_no = d.field_no" +
				") " +
				"LEFT JOIN article inherited_from ON (inherited_from.article_id = d.inherited_from) " +
				"LEFT JOIN article parent_data_from ON (parent_data_from.article_id = COALESCE(parent_data.inherited_from, parent_data.article_id)) " +
				"WHERE d.article_id=? " +
				"ORDER BY flag_no, group_no, group_element_no, field_no";
			// The item's ID is the only argument and fills the single ? placeholder.
			return _Get(cFlagNo, cSql, new __Array(new __Usual[] { oItem.ID }));
		}

		public ArticleFieldDataManager(Project oProject)
			: base(oProject)
		{
		}


		public override bool FlagIsReadOnly(string cFlagNo)
		{
			bool lReadOnly;

			lReadOnly = ReadOnly;

			// A restriction can only add read-only status. With ArticleSpecificationFlags {"A1"},
			// flag "B2" is read-only and "A1" follows ReadOnly, which is false here. When ReadOnly
			// is already true, the flag list is not consulted.
			if (oProject.User.IsArticleSpecificationFlagRestricted && !lReadOnly)
			{
				return !Enumerable.Contains(oProject.User.ArticleSpecificationFlags, cFlagNo);
			}

			return lReadOnly;
		}

	}

}
