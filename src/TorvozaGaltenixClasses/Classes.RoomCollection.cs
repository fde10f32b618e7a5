/*
 * Sets up the collection of rooms read from the "room" table, giving the base ItemCollection its
 * table name and a map from item attributes to database columns.
 */
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    /// <summary>
    /// The RoomCollection class.
    /// </summary>
    public class RoomCollection : ItemCollection
    {
        public RoomCollection(Project oProject)
            : base(oProject)
        {
            // Each map entry holds an attribute, its column name and a flag; the flag is false
            // only for the two area columns, actual_sqm and programmed_sqm.
            cTableName = "room";
            // all these attributes can be given a value out of the database.
            aAssignAttributeMap = new __Array(new __Usual[] {
                new __Array(new __Usual[] { h._name, "name", true }),
                new __Array(new __Usual[] { h._description, "description", true }),
                new __Array(new __Usual[] { h._arcitectnumber, "arcitect_no", true }),
                new __Array(new __Usual[] { h._drawingnumber, "drawing_no", true }),
                new __Array(new __Usual[] { h._drawingname, "drawing_name", true }),
                new __Array(new __Usual[] { h._userroomnumber, "user_room_no", true }),
                new __Array(new __Usual[] { h._actualsqm, "actual_sqm", false }),
                new __Array(new __Usual[] { h._programmedsqm, "programmed_sqm", false })
            });
        }
    }
}
