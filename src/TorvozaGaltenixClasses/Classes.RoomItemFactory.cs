/*
 * Builds room level items from rows of a query that lists the rooms under one level. Query
 * supplies the SQL with its single level placeholder, extended by any extra condition. Create then
 * turns each row into a RoomLevelItem that carries a Room built from the same row.
 */
using XSharp;
using Torvoza.Galtenix.Library;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
    /// <summary>
    /// The RoomItemFactory class.
    /// </summary>
    public class RoomItemFactory : LevelItemFactory
    {
        public override string Query
        {
            get
            {
                string cSql = "";
                // The only placeholder is the level id. The subqueries add the gross_net_factor of
                // the room's level structure, and hasanyequipmentlists, which is true when at
                // least one room_equipment_type row points at the room.
                cSql = "SELECT r.*, room_rfp_type(r.id), room_surface_treatment_type(r.id) as room_surface_treatment_type_text, (SELECT room_function_structure.gross_net_factor FROM room_function_structure WHERE room_function_structure.id = r.level) as gross_net_factor, (SELECT count(*)>0 FROM room_equipment_type WHERE room_id=r.id) as hasanyequipmentlists " +
                    " FROM room r JOIN room_function_structure f ON (r.level=f.id) " +
                    " WHERE level=? AND deleted is false";
                if (!Empty(cExtraWhere))
                {
                    // The parentheses keep an OR inside the extra condition from escaping the
                    // level and deleted filters.
                    cSql += " AND (" + cExtraWhere + ")";
                }
                // Appended after the extra condition so the ORDER BY stays the last clause.
                cSql += " ORDER BY room_func_no";

                return cSql;
            }
        }

        public RoomItemFactory(Project oProject)
            : base(oProject)
        {
            // The query above has no project id placeholder, only the level one.
            lProjectIDParam = false;
            LimitItemParamsBeforeExtraParams = false;
        }

        public override LevelItem Create(SQLQuery oQuery, Project oProject)
        {
            RoomLevelItem oLevelItem;

            // An empty query yields null instead of an item.
            if (Empty((object)oQuery))
            {
                return null;
            }
            oLevelItem = new RoomLevelItem(oQuery.FieldGetIntByName("id"), oQuery.FieldGetStringByName("name"), oProject, oQuery.FieldGetIntByName("level"));
            // The Room reads its own fields from the same current row, so both objects describe
            // one record.
            oLevelItem.Room = new Room((int)oQuery.FieldGetByName("id"), oProject, oQuery, true);
            return oLevelItem;
        }
    }
}
