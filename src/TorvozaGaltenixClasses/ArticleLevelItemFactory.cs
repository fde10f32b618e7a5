/*
 * Builds the ArticleLevel nodes of the article tree from article_func_structure. Query selects
 * every level together with a subquery that counts its articles, and sorts the rows by parent id,
 * with rows that have a null parent sorted as 0, then by number. Create builds an ArticleLevel
 * from each row and then calls Load on it. CreateChild makes an empty level with id 0 below a
 * given parent.
 */
using System.Linq;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    public class ArticleLevelItemFactory : LevelItemFactory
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

                cQuery = "SELECT *, " +
                        "(SELECT count(*) FROM article a WHERE a.level_id=f.level_id";

                // The extra condition and the list type filter sit inside the count subquery. They
                // change no_articles, not which levels are returned.
                if (!string.IsNullOrWhiteSpace(cExtraWhere))
                {
                    cQuery += " AND " + cExtraWhere;

                }
                if (!(oListType == null))
                {
                    // Here "a" is the article row of the count subquery, so articles whose
                    // responsibility is not mapped are left out of the count.
                    cQuery += " AND ((SELECT count(*) from equipment_list_type_responsibility_map WHERE equipment_list_type_id = " + oListType.Id + ") = 0 OR (a.responsibility IN (SELECT responsibility from equipment_list_type_responsibility_map " +
                        "WHERE equipment_list_type_id = " + oListType.Id + "))) ";
                }
                cQuery = (cQuery + ") AS no_articles FROM article_func_structure f ") +
                        "ORDER BY CASE WHEN parent IS NULL THEN 0 ELSE parent END, no ";
                return cQuery;

            }
        }

        #endregion

        #region constructors and deconstructors

        public ArticleLevelItemFactory(__Usual oProject, Domain.EquipmentListType oListType = null) : base((Project)__Usual.ToObject(oProject)) 
        {
            this.oListType = oListType;

        }

        public override LevelItem Create(SQLQuery oQuery,Project oProject)
        {
            if (oQuery == null)
            {
                return null;
            }
            // The project is taken from the factory's own oProject, not from the method argument.
            ArticleLevel oLevel = new ArticleLevel(oQuery.FieldGetByName("level_id"), Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("name")),
                __Usual.op_Implicit(this.oProject), XSharp.Core.Functions.AllTrim(Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("no"))), Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("parent")),
                oQuery.FieldGetByName("no_articles"));
            // Load reads number, parent and count again from the same row and is the only place
            // that sets the view type.
            oLevel.Load(oQuery);
            return oLevel;
        }


        public override LevelItem CreateChild(params __Usual[] uParams)
        {
            __Usual oParent;
            __Usual oProject;
            int nParams;

            // The parameters are positional: the parent node first, then the project. A missing
            // parameter becomes NIL.
            nParams = uParams != null ? uParams.Length : 0;
            if (nParams >= 1) 
            {
                oParent = uParams[1 - 1];
            }
            else
            {
                oParent = __Usual._NIL;
            }
            if (nParams >= 2) 
            {
                oProject = uParams[2 - 1];
            }
            else
            {
                oProject = __Usual._NIL;
            }
            // The new level gets id 0 and an empty name and number. Its parent id is read from the
            // parent's ID property through late binding.
            return new ArticleLevel(0,"", oProject, "", XSharp.RT.Functions.IVarGet(__Usual.ToObject(oParent), "ID"), 0);

        }
        #endregion

    } // ArticleLevelItemFactory
}
