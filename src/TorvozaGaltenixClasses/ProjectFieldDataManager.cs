/*
 * Loads and creates project-level field data for the manager's project rather than for Item. Every
 * field is built against a new RoomLevelTopItem with id 0 and the project's name. Get builds one
 * query over all project fields, narrowed to the limited group element when one is set, and _Get
 * caches the rows and picks out the requested flag.
 */
using System;
using System.Runtime.CompilerServices;
using XSharp;
using Domain.Services.DynGUI;
using Library_XSharp;
using Torvoza.Galtenix.Library;
using Array = XSharp.__Array;
using Functions = XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes {
  /// <exclude />
  public class ProjectFieldDataManager : FieldDataManagerWithGroupElementLimit {

    public ProjectFieldDataManager(Project oProject) : base(oProject) { }

    public override Boolean MarkElements { get {
      return false;
    } }

    public override DynamicFieldData Create(SQLQuery oQuery) {
      return _Append(new ProjectFieldData(oQuery, oProject, new RoomLevelTopItem(0, oProject.Name, oProject)));
    }

    public override DynamicFieldData Create(Domain.DynGui.FieldCache oFieldCache) {
      return _Append(new ProjectFieldData(oFieldCache, oProject, new RoomLevelTopItem(0, oProject.Name, oProject)));
    }

    public override Array Get(string cFlagNo) {
      Project oProject = default;
      string cQuery = "";
      Array aParams;
      oProject = this.oProject;
      // project_no is bound to oProject.Number. The optional filter adds three placeholders, bound
      // in the same order to the flag, group and element of the limit.
      cQuery = "SELECT d.*, f.type FROM function_program_data_project d NATURAL JOIN function_program_field f WHERE project_no=? ";
      if (!Functions.Empty(oLimitToElement)) {
        cQuery += " AND flag_no=? AND group_no=? AND group_element_no=? ";
        aParams = new Array(oProject.Number, oLimitToElement.Group.Flag.FlagNo, oLimitToElement.Group.GroupNo, oLimitToElement.GroupElementNo);
      }
      else {
        aParams = new Array(oProject.Number);
      }
      // The trailing space of the previous fragment keeps ORDER BY separated. The sort order
      // groups rows by flag, so _Append extends one entry at a time.
      cQuery += "ORDER BY flag_no, group_no, group_element_no, field_no";
      return _Get(cFlagNo, cQuery, aParams);
    }
  }
}
