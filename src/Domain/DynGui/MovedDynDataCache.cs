/*
 * Describes how to renumber a moved field, group element or group in the database, as a
 * parameterized SQL UPDATE. Each subclass builds the statement and its parameter list in its
 * constructor from the old and new owners. The table name is spliced into the text, while all
 * numbers go in as positional ? parameters.
 */
using System.Collections.Generic;

namespace Domain.DynGui
{
    public abstract class MovedDynDataCache
    {
        /// <summary>
        /// The values are in placeholder order: the new key values for SET first, then the old ones
        /// for WHERE.
        /// </summary>
        public IList<string> UpdateSqlQueryParams { get; protected set; }
        public string UpdateSqlQuery { get; protected set; }
    }

    public class MovedField : MovedDynDataCache
    {
        public MovedField(FieldCache field, GroupElementCache oldGroupElement, GroupElementCache newGroupElement, string oldFieldNo, string tableName)
        {
            UpdateSqlQuery = "UPDATE " + tableName + " SET flag_no=?, group_no=?, group_element_no=?, field_no=? " +
                             "WHERE flag_no=? AND group_no=? AND group_element_no=? AND field_no=?";
            // field.FieldNo is read at construction, so the object must be built after the field
            // has its new number, while oldFieldNo must be captured before that.
            UpdateSqlQueryParams = new List<string>{newGroupElement.Group.Flag.FlagNo, newGroupElement.Group.GroupNo, newGroupElement.GroupElementNo, field.FieldNo,
                                                    oldGroupElement.Group.Flag.FlagNo, oldGroupElement.Group.GroupNo, oldGroupElement.GroupElementNo, oldFieldNo};
        }
    }

    public class MovedGroup : MovedDynDataCache
    {
        public MovedGroup(GroupCache group, FlagCache oldFlag, FlagCache newFlag, string oldGroupNo, string tableName)
        {
            UpdateSqlQuery = "UPDATE " + tableName + " SET flag_no=?, group_no=? " +
                             "WHERE flag_no=? AND group_no=?";
            // Moving group "20" from flag "1" to flag "2" with the new number "30" gives the
            // parameters "2", "30", "1", "20".
            UpdateSqlQueryParams = new List<string> { newFlag.FlagNo, group.GroupNo, oldFlag.FlagNo, oldGroupNo};
        }
    }

    public class MovedGroupElement : MovedDynDataCache
    {
        public MovedGroupElement(GroupElementCache groupElement, GroupCache oldGroup, GroupCache newGroup, string oldGroupElementNo, string tableName)
        {
            UpdateSqlQuery = "UPDATE " + tableName + " SET flag_no=?, group_no=?, group_element_no=? " +
                             "WHERE flag_no=? AND group_no=? AND group_element_no=?";
            UpdateSqlQueryParams = new List<string> { newGroup.Flag.FlagNo, newGroup.GroupNo, groupElement.GroupElementNo, oldGroup.Flag.FlagNo, oldGroup.GroupNo, oldGroupElementNo };
        }
    }
}
