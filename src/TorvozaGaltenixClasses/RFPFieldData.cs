/*
 * RFP field value attached to a Room and stored in rfp_data_room under the room id. Rows that the
 * manager's query reports as coming from rfp_data_zone are shown read-only with the VALUE_ZONE
 * mark and a tooltip built from the zone type and zone. Revert deletes this room's stored row for
 * the field and throws if the delete fails.
 */
using System;
using System.Runtime.CompilerServices;
using XSharp;
using Domain.Services.DynGUI;
using Library_XSharp;
using Torvoza.Galtenix.Library;
using Array = XSharp.__Array;
using Usual = XSharp.__Usual;
using Functions = XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes {
    /// <exclude />
    public class RFPFieldData : DynamicDerivedFieldData {

    public RFPFieldData(SQLQuery oQuery, Project oProject, DBItem oItem) : base(oQuery, oProject, oItem, oProject.RFPWindowCache) { }

    public RFPFieldData(Domain.DynGui.FieldCache oFC, Project oProject, DBItem oItem) : base(oFC, oProject, oItem) { 
      
    }


    public override void InitializeSettings(DBItem oItem) {
      if(!_CheckItem(oItem, h._room)) return;
      Room oRoom = (Room)oItem;
      cDataTable = "rfp_data_room";
      aIdParams = new Array("room");
      aIdValues = new Array(oRoom.ID);
      // On a derived room a field counts as Overwritten when its value differs from StdValue. On
      // any other room it is never Overwritten.
      lIsDerived = oRoom.RFPType == IRFPType.DERIVED;
      lOverwritten = IsDerived && Usual.__InexactNotEquals(StdValue, Value);
    }

    public override Boolean Load(SQLQuery oQuery) {
      if (!base.Load(oQuery)) return false;
      // tablename is the alias given to t.table_name in RFPFieldDataManager.Get.
      if ((string)oQuery.FieldGetByName("tablename") == "rfp_data_zone")
      {
        nMarkType = Infrastructure.DynGUI.MarkType.VALUE_ZONE;
        lReadOnly = true;
        cToolTipText = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("zone_type")) + ": " + Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("zone"));
      }
      return true;
    }
    public override void Revert() {
      Array aParams = new Array();
      // Parameters follow the placeholder order: the room id from aIdValues, then the flag, group,
      // element and field numbers.
      Functions.AAdd(aParams, aIdValues[0]);
      Functions.AAdd(aParams, FlagNo);
      Functions.AAdd(aParams, GroupNo);
      Functions.AAdd(aParams, GroupElementNo);
      Functions.AAdd(aParams, FieldNo);

      var oQuery = new SQLQuery(@"DELETE FROM rfp_data_room where room=? AND flag_no=? AND group_no=? AND group_element_no=? AND field_no=?", aParams, default(Usual), false);
      var lSucceeded = oQuery.Success;

      oQuery.Close();
      // The query is closed before the exception is thrown.
      if (!lSucceeded) throw new InvalidOperationException("The field value could not be reverted.");
    }

  }
}
