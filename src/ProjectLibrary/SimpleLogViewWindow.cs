/*
 * Detail pane that lists the latest log entries for the loaded item in an embedded list window,
 * oLogWin, which also handles the Excel and Word exports. Load builds one SQL statement from the
 * log queries of oLogRecordManager and turns each row into a log record.
 */
using System.Linq;
using VO;
using XSharp;
using array = XSharp.__Array;
using static XSharp.RT.Functions;
using Symbol = XSharp.__Symbol;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using static Library_XSharp.Functions;
using static VOWin32APILibrary.Functions;

public class SimpleLogViewWindow : DBItemDetailWindow
{
    protected DBRecordListWindow2 oLogWin;
    protected Symbol sNoAccess;
    protected LogRecordManagerSimpleLogs oLogRecordManager;

    public override bool Export2Excel()
	{

		return oLogWin.Export2Excel();
    }
	public override bool Export2Word()
	{

		return oLogWin.Export2Word();
    }
    public override bool Load(DBRecord oItem , bool lForceReload)
	{
		DBItem oDBItem;
		SearchViewWindowResult oViewWinResult;
		string cNoAccess = "";
		string cSQL = "";
		string cTableName = "";
		oDBItem = (DBItem)oItem;
		if (! Empty(oItem))
        {
            oDBItem.GetLastChanged();
        }

        if (! base.Load(oItem, true))
		{
			return false;
		}
		if (Empty(oItem))
		{
			oLogWin.Items = new array();
		}
		else
		{
			oViewWinResult = new SearchViewWindowResult(0 , oProject);
            // The value filtered on is read from the item through the field named by sNoAccess.
            cNoAccess = (string)IVarGet(oItem , sNoAccess);
            oViewWinResult.AddWhereCondition("AND" , "REPLACE_WITH_OLD_FIELD_ID ILIKE ?" , new array(cNoAccess));
			var aGetLogQuery = oLogRecordManager.GetLogQuery(oViewWinResult);
            var aParams = new array();
            var lFirst = true;
            // Parts are joined with UNION ALL, and their parameters are appended in the same order
            // (select, then from/where), so the placeholders line up. For example, two parts give
            // S1 F1 W1 UNION ALL S2 F2 W2 ORDER BY time DESC LIMIT 30, so the limit covers the
            // whole union.
            foreach (var oLogQueryInfo in aGetLogQuery)
            {
                if (!lFirst)
                    cSQL += " UNION ALL ";
                cSQL += oLogQueryInfo.SelectPart + " " + oLogQueryInfo.FromPart + " " + oLogQueryInfo.WherePart;
                AAppend(aParams, oLogQueryInfo.SelectParams);
                AAppend(aParams, oLogQueryInfo.FromWhereParams);
                lFirst = false;
            }
            cSQL += " ORDER BY time DESC LIMIT 30";

            var oQuery = new SQLQuery(cSQL, aParams);
			// On failure the list keeps its previous entries.
			if (! oQuery.Success)
			{
				oQuery.Close();
				return false;
			}

			var aLog = new array();
			while (! oQuery.EOF)
			{
				// Each row's tablename column tells the manager which kind of record to build.
				cTableName = (string)oQuery.FieldGetByName("tablename");
				oLogRecordManager.BuildLogRecord(oQuery , cTableName , aLog);
				oQuery.Skip();
			}
			oQuery.Close();

			oLogWin.Items = aLog;
        }

        return true;
	}
}
