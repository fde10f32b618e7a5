/*
 * Loads the RFP values of a Room as of a chosen date through the two-argument get_rfp2.
 * SetSelectedDate should be called before the first Get, otherwise oHistoryDate holds DateTime's
 * default. It does not clear lDataLoaded, so changing the date after a load keeps the cached
 * values until Item is assigned again.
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
  public class RFPFieldHistoryDataManager : FieldDataManager, IRoomRdsFieldHistoryDataManager {

    protected DateTime oHistoryDate;

    public override void LoadById(Int32 nID) {
      Item = new Room(nID, oProject, null, true);
    }

    public override DynamicFieldData Create(SQLQuery oQuery) {
      return _Append(new RFPFieldHistoryData(oQuery, oProject, oItem));
    }

    public override DynamicFieldData Create(Domain.DynGui.FieldCache oFieldCache) {
      return _Append(new RFPFieldHistoryData(oFieldCache, oProject, oItem));
    }

    public override Array Get(string cFlagNo) {
      // The room id and the history date are bound in that order, with the date cast to date
      // inside the query.
      return _Get(cFlagNo, "SELECT t.*, f.type, f.read_only, t.table_name as tablename FROM get_rfp2(?,?::date) t JOIN rfp_field f USING (flag_no, group_no, group_element_no, field_no) ORDER BY flag_no, group_no, group_element_no, field_no", new Array(oItem.ID, oHistoryDate));
    }

    public virtual void SetSelectedDate(DateTime cHistoryDate) {
      oHistoryDate = cHistoryDate;
    }

    public RFPFieldHistoryDataManager(Project oProject) : base(oProject) { }

    public override Boolean MarkElements { get {
      return true;
    } }
  }
}
