/*
 * Builds a search condition matching rooms that hold an article in a current quantity version of
 * the project, filtered on the value of one chosen article spec field. GetSearchAttribute lets the
 * user pick that field and returns a new attribute bound to it, or null if nothing was chosen.
 */
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using XSharp.RT;

namespace galteNix
{
    public partial class RoomArticleSpecSearchAttribute : DynamicFieldSearchAttribute
    {
        public RoomArticleSpecSearchAttribute(Project oProject, string cName) : base(oProject, cName)
        {
        }

        /// <summary>
        /// Return a sub-query to be used by the where clause for an item
        /// </summary>
        /// <param name="aParams"></param>
        /// <param name="cOperator"></param>
        /// <param name="uValue"></param>
        /// <returns></returns>
        public override string GetWhereCondition(__Array aParams, string cOperator, __Usual uValue)
        {
            // The condition refers to the outer query's alias r, so it only works where rooms are
            // aliased as r. Placeholders are filled in order: four field numbers, then the values
            // from BuildWhereCondition, then the project number.
            string cQuery = "r.id IN (SELECT av.room_id from article_room_quantity_version av " +
                "JOIN room on room.id = av.room_id " +
                "JOIN room_function_structure fs ON fs.id = room.level " +
                "LEFT JOIN article_data AS ad ON " +
                "(ad.article_id = av.article_id AND flag_no = ? AND group_no = ? AND group_element_no = ? AND field_no = ?) " +
                "WHERE av.version_end = 'infinity' AND ";

            Functions.AAdd(aParams, oFieldCache.FlagNo);
            Functions.AAdd(aParams, oFieldCache.GroupNo);
            Functions.AAdd(aParams, oFieldCache.GroupElementNo);
            Functions.AAdd(aParams, oFieldCache.FieldNo);

            cQuery = (string)(cQuery + BuildWhereCondition(aParams, cOperator, uValue, cDataAttributeNoTable));

            // Appended after BuildWhereCondition's values to match the final placeholder.
            Functions.AAdd(aParams, oProject.Number);

            return cQuery + " AND project_id = ?)";
        }

        /// <summary>
        ///   Returns a attribute if the user selected any info
        /// </summary>
        /// <returns></returns>
        public override DynamicFieldSearchAttribute GetSearchAttribute(Window oOwnerWin)
        {
            ArticleSpecFieldTreeSelectorDialog oTree;

            oTree = new ArticleSpecFieldTreeSelectorDialog(oOwnerWin, oProject);
            oTree.Show(3);

            if (oTree.Result == 1 && !Functions.Empty(oTree.SelectedFieldCache))
            {
                RoomArticleSpecSearchAttribute oRASearch;
                // The new attribute has an empty name and receives the chosen field cache next.
                oRASearch = new RoomArticleSpecSearchAttribute(oProject, "");
                oRASearch.FieldCache = oTree.SelectedFieldCache;
                return oRASearch;
            }

            return null;
        }
    }
}
