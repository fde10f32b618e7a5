/*
 * Points the generic picture item at the standard_room_image table and its room_id column, and
 * passes every other argument to the base.
 */
using System;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
  public class StandardRoomPicture : DBItemPicture
  {
    public StandardRoomPicture(Project oProject, int nID, string cTime, string cUser, string cNote, int nPosition) : base(oProject, (XSharp.__Usual)nID, cTime, cUser, cNote, nPosition)
    {
        this._cTable = "standard_room_image";
        this._cItemAtt = "room_id";
    }
  }
}
