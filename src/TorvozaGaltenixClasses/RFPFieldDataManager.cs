/*
 * Manages RFP field data for one Room. LoadById assigns Item, which clears the cache, and Get
 * reads every value of the room through get_rfp2 joined with rfp_field. Whether a flag is
 * read-only or saved depends on the room's RFPType and mark, the user's room rights and the user's
 * restricted flag list.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using XSharp;
using Domain.Services.DynGUI;
using Library_XSharp;
using Torvoza.Galtenix.Library;
using Array = XSharp.__Array;

namespace Torvoza.Galtenix.Classes {
    /// <exclude />
    public class RFPFieldDataManager : FieldDataManager, IRoomRdsFieldDataManager {

    public override void LoadById(Int32 nID) {
      Item = new Room(nID, oProject, null, true);
    }

    public override DynamicFieldData Create(SQLQuery oQuery) {
      return _Append(new RFPFieldData(oQuery, oProject, oItem));
    }

    public override DynamicFieldData Create(Domain.DynGui.FieldCache oFieldCache) {
      return _Append(new RFPFieldData(oFieldCache, oProject, oItem));
    }

    public override Array Get(string cFlagNo) {
      return _Get(cFlagNo, "SELECT t.*, f.type, f.read_only, t.table_name as tablename "+
        "FROM get_rfp2(?) t JOIN rfp_field f USING (flag_no, group_no, group_element_no, field_no) "+
        "ORDER BY flag_no, group_no, group_element_no, field_no", new Array(oItem.ID));
    }

    public RFPFieldDataManager(Project oProject) : base(oProject) { }

    public override Boolean FlagIsReadOnly(string cFlagNo) {
      Boolean lReadOnly = ReadOnly;
      // For a restricted user on an otherwise editable room, only flags in RdsFlags are writable.
      // In all other cases the room-wide result applies.
      if (oProject.User.IsRDSFlagRestricted && !lReadOnly) {
        return !oProject.User.RdsFlags.Contains(cFlagNo);
      }
      return lReadOnly;
    }

    public override Boolean ReadOnly { get {
      Room oRoom = (Room)oItem; 
      // Example: a RoomRights value above 2, such as 3, makes every field read-only. With 2 or
      // below, the result depends on the RFP type and the mark.
      if(oRoom.RFPType == IRFPType.FROM_STANDARD ||
        (int)oProject.User.RoomRights > 2 ||
        oRoom.IsMarked) {
        return true;
      }
      return false;
    } }

    public override Boolean MarkElements { get {
      return ((Room)oItem).RFPType == IRFPType.DERIVED;
    } }

    protected override bool SkipSavingFlag(string cFlagNo) {
      // Matches FlagIsReadOnly, so Save skips flags the user may not edit. SaveOptimized does not
      // consult this hook.
      return oProject.User.IsRDSFlagRestricted && !oProject.User.RdsFlags.Contains(cFlagNo);
    }
  }
}
