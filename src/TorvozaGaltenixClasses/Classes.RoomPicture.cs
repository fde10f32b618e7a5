/*
 * Represents an image attached to a room, pointing the base DBItemPicture at the room_image table
 * and its room_id link column.
 */
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    /// <summary>
    /// The RoomPicture class.
    /// </summary>
    public class RoomPicture : DBItemPicture
    {
        public RoomPicture(Project oProject, int nID, string cTime, string cUser, string cNote, int nPosition)
            : base(oProject, nID, cTime, cUser, cNote, nPosition)
        {
            _cTable = "room_image";
            _cItemAtt = "room_id";
        }
    }
}
