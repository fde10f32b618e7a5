/*
 * Dated RFP field value for a Room. InitializeSettings sets the room id and the derived state the
 * way RFPFieldData does, but names error_table as the data table and leaves Overwritten untouched.
 * Revert does nothing.
 */
using System;
using System.Runtime.CompilerServices;
using XSharp;
using Domain.Services.DynGUI;
using Library_XSharp;
using Torvoza.Galtenix.Library;
using Array = XSharp.__Array;

namespace Torvoza.Galtenix.Classes {
    /// <exclude />
    public class RFPFieldHistoryData : DynamicDerivedFieldData {

    public RFPFieldHistoryData(SQLQuery oQuery, Project oProject, DBItem oItem) : base(oQuery, oProject, oItem, oProject.RFPWindowCache) { }

    public RFPFieldHistoryData(Domain.DynGui.FieldCache oFC, Project oProject, DBItem oItem) : base(oFC, oProject, oItem) { }

    public override void InitializeSettings(DBItem oItem) {
      if(!_CheckItem(oItem, h._room)) return;
      Room oRoom = (Room)oItem;
      cDataTable = "error_table";
      aIdParams = new Array("room");
      aIdValues = new Array(oRoom.ID);
      lIsDerived = oRoom.RFPType == IRFPType.DERIVED;
    }

    public override void Revert() { }

  }

}
