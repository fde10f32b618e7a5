/*
 * Project-level field value. When it is initialized with a RoomLevelTopItem, it reads and writes
 * function_program_data_project keyed by project_no and the item's number. When _CheckItem rejects
 * the item, InitializeSettings returns early and leaves the settings unchanged.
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
  public class ProjectFieldData : DynamicFieldDataNoDeleteOnEmpty {

    public ProjectFieldData(SQLQuery oQuery, Project oProject, DBItem oItem) : base(oQuery, oProject, oItem, oProject.FunctionProgramWindowCache) { }

    public ProjectFieldData(Domain.DynGui.FieldCache oFC, Project oProject, DBItem oItem) : base(oFC, oProject, oItem) { }

    public override void InitializeSettings(DBItem oItem) {
      if (!_CheckItem(oItem, h._roomleveltopitem)) return;
      RoomLevelTopItem oTI = (RoomLevelTopItem)oItem;
      aIdParams = new Array("project_no");
      aIdValues = new Array(oTI.Number);
      cDataTable = "function_program_data_project";
    }
  }
}
