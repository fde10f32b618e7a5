/*
 * Builds a search condition matching rows whose target column lies in the current occurrence
 * versions of the project, filtered on the value of one chosen occurrence spec field. Target and
 * version column names come from the constructor, so the same subquery can serve different outer
 * queries. GetSearchAttribute lets the user pick that field in a dialog and returns a new
 * attribute bound to it, or null if nothing was chosen.
 */
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using XSharp.RT;

namespace galteNix
{
    public partial class OccurrenceSpecSearchAttribute : DynamicFieldSearchAttribute
    {
        protected string cTargetColumn;
        protected string cVersionColumn;

        public OccurrenceSpecSearchAttribute(Project oProject, string cName, string cTargetColumn, string cVersionColumn) : base(oProject, cName)
        {
            this.cTargetColumn = cTargetColumn;
            this.cVersionColumn = cVersionColumn;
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
            // Parameters must be appended in placeholder order: the four in the join, then those
            // added by BuildWhereCondition, then the project number for the closing one.
            // version_end 'infinity' keeps only current versions, and the LEFT JOIN keeps
            // occurrences with no data row for the field.
            string cQuery = cTargetColumn + " IN (SELECT ov." + cVersionColumn + " from occurrence_version ov " +
                "JOIN occurrence o ON (ov.occurrence_id = o.occurrence_id) " +
                "JOIN room ON room.id = ov.room_id " +
                "JOIN room_function_structure fs ON fs.id = room.level " +
                "LEFT JOIN occurrence_data AS rqd ON " +
                "(rqd.occurrence_id = ov.occurrence_id AND flag_no = ? AND group_no = ? AND group_element_no = ? AND field_no = ?) " +
                "WHERE ov.version_end = 'infinity' AND ";

            Functions.AAdd(aParams, oFieldCache.FlagNo);
            Functions.AAdd(aParams, oFieldCache.GroupNo);
            Functions.AAdd(aParams, oFieldCache.GroupElementNo);
            Functions.AAdd(aParams, oFieldCache.FieldNo);

            cQuery = (string)(cQuery + BuildWhereCondition(aParams, cOperator, uValue, cDataAttributeNoTable));

            // Appended last because its placeholder is the last one in the finished condition.
            Functions.AAdd(aParams, oProject.Number);

            return cQuery + " AND ov.project_id = ?)";
        }

        /// <summary>
        ///   Returns a attribute if the user selected any info
        /// </summary>
        /// <returns></returns>
        public override DynamicFieldSearchAttribute GetSearchAttribute(Window oOwnerWin)
        {
            OccurenceSpecFieldTreeSelectorDialog oTree;

            oTree = new OccurenceSpecFieldTreeSelectorDialog(oOwnerWin, oProject);
            oTree.Show(3);

            if (oTree.Result == 1 && !Functions.Empty(oTree.SelectedFieldCache))
            {
                OccurrenceSpecSearchAttribute oOccSearch;
                // A new attribute is returned with an empty name and the same columns; this
                // instance keeps its own field cache.
                oOccSearch = new OccurrenceSpecSearchAttribute(oProject, "", cTargetColumn, cVersionColumn);
                oOccSearch.FieldCache = oTree.SelectedFieldCache;
                return oOccSearch;
            }

            return null;
        }
    }
}
