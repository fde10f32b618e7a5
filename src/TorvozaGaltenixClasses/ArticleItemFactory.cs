/*
 * Builds the tree nodes for the articles of one article level. Query selects each article of a
 * level together with its group name and description, its tender group name, whether files are
 * attached and how many images it has. The level id is bound to the single ? placeholder, and the
 * rows are sorted by article_func_no. Create turns each result row into an ArticleLevelItem that
 * holds an Article built from the same row.
 */
using System.Linq;
using XSharp;
using Torvoza.Galtenix;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.Classes;

namespace Torvoza.Galtenix.Classes
{
    public class ArticleItemFactory : LevelItemFactory
    {
        #region data

        protected Domain.EquipmentListType oListType;

        #endregion

        #region overridden properties

        public override string Query
        {
            get
            {
                string cQuery = "";

                cQuery =
                     "SELECT a.*, n.name as nkkn_name, n.description as nkkn_description, tendergroup_name(a.tender_id) as tender_level_name, " +
                        "(select count(*) > 0 from article_file_map file where file.article_id = a.article_id) as has_docs, " +
                        "(SELECT count(*) FROM article_image img WHERE img.article_id=a.article_id) as image_count " +
                        " FROM article a LEFT JOIN nkkn_group n ON a.nkkn_group=n.code " +
                        " WHERE level_id=?";
                // The extra condition is appended after AND exactly as given.
                if (!string.IsNullOrWhiteSpace(cExtraWhere))
                {
                    cQuery += " AND " + cExtraWhere;

                }
                if (!(oListType == null))
                {
                    // An article passes this filter if the list type has no responsibility
                    // mappings at all, or if the article's responsibility is one of the mapped
                    // ones. The list type id is concatenated into the SQL text rather than bound
                    // as a parameter.
                    cQuery += " AND ((SELECT count(*) from equipment_list_type_responsibility_map WHERE equipment_list_type_id = " + oListType.Id +
                        ") = 0 OR (a.responsibility IN (SELECT responsibility from equipment_list_type_responsibility_map " +
                        "WHERE equipment_list_type_id = " + oListType.Id + "))) ";
                }
                cQuery = cQuery + " ORDER BY article_func_no";
                return cQuery;
            }
        }

        #endregion

        #region other methods

        public override LevelItem Create(SQLQuery oQuery, Project oProject)
        {
            ArticleLevelItem oItem;
            Article oArticle;

            if (oQuery == null)
            {
                return null;
            }
            // The node gets the article id, its name converted from the database value, and the
            // row's level_id, which becomes its parent level.
            oItem = new ArticleLevelItem(oQuery.FieldGetByName("article_id"), Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("name")), __Usual.op_Implicit(oProject), Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("level_id")));
            // The Article is constructed from the same query row that produced the node.
            oArticle = new Article((int)oQuery.FieldGetByName("article_id"), oProject, oQuery, true);
            oItem.Article = oArticle;
            return oItem;
        } // Create

        #endregion

        #region constructors and deconstructors

        public ArticleItemFactory(__Usual oProject, Domain.EquipmentListType oListType) : base((Project)__Usual.ToObject(oProject)) 
        {
            this.oListType = oListType;
            // The query text binds only level_id, and no project id parameter.
            lProjectIDParam = false;
        }

        #endregion

    } // ArticleItemFactory
}
