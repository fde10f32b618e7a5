/*
 * Extends a record list window with extra columns whose values come from SQL joins rather than
 * from the record objects. _BuildQueryParts supplies the select expressions and join clauses for
 * shown extra columns. BuildListView numbers those columns into aExtraCols through DataColIndex,
 * and _FillExtraDataForRow reads one query row into an array in that order. aExtraColData keeps
 * one such array per list row, and the value getters read extra columns from it. ShowExtraCols
 * hides and restores extra columns by zeroing and restoring their widths, and UpdateSelectedItems
 * re-queries the selected records through the subclass's _BuildQuery and
 * GetItemIndexByQueryResult.
 */
using System;
using System.Linq;
using System.Text;
using XSharp;

using System.Windows;
using System.Windows.Controls;


using static XSharp.RT.Functions;
using Array = XSharp.__Array;
using Usual = XSharp.__Usual;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Languages;

using Library_XSharp;
using System.Windows.Forms;

public abstract class AbstractDBRecordListWindow : DBRecordListWindow2
{
    protected bool lShowIfcDataView;
    /// <summary>
    /// Per-row arrays of extra column values, indexed by 1-based list row number; inside each row,
    /// position n holds the column whose DataColIndex is n.
    /// </summary>
    protected Array aExtraColData;
    /// <summary>
    /// Extra columns that were shown when BuildListView last ran, in the order that also gave them
    /// their DataColIndex values.
    /// </summary>
    protected Array aExtraCols;
    /// <summary>
    /// Names of the extra columns hidden by ShowExtraCols(false); the widths array below is
    /// parallel to it, so entry n of both refers to the same column.
    /// </summary>
    protected Array aHiddenExtraCols;
    protected Array aHiddenExtraColWidths;
    /// <summary>
    /// True while ShowExtraCols(false) is in effect; ShowExtraCols uses it to return early when the
    /// requested state already holds.
    /// </summary>
    protected bool lExtraColsHidden;

    protected AbstractDBRecordListWindow()
    {
    }

    /// <summary>AbstractDBRecordListWindow(oOwner, oProject): the list of the project's records.</summary>
    protected AbstractDBRecordListWindow(object oOwner, Project oProject)
        : base(oOwner, oProject)
    {
    }

    public abstract string _BuildQuery(LevelItem oLevel, Array aOnlyThisItems, SearchViewWindowResult oAdvancedSearchRes, Array aParamsOut);
    public abstract int GetItemIndexByQueryResult(SQLQuery oQuery);

    /// <summary>
    /// Each shown extra column with a select attribute adds a left join, a join and a select
    /// expression. Clauses already in oExistingQueryPartsToAdd are skipped, so a caller merging
    /// parts does not join a table twice. Every select piece starts with ", ", so the result is
    /// meant to follow an existing select list, e.g. ", t.x AS Alias".
    /// </summary>
    public virtual QueryPartsResult _BuildQueryParts(QueryPartsResult oExistingQueryPartsToAdd)
    {
        Array aParams;
        String cFromPart;
        DBRecordListColumnExtra oCol;

        QueryPartsResult oQueryPartsRes = new QueryPartsResult(0, null);
        StringBuilder selectPart = new StringBuilder("");
        for (uint i = 1, nCount = ALen(aColumns); i <= nCount; i++)
        {
            if (IsInstanceOfUsual(aColumns[(int)i - 1], "DBRecordListColumnExtra"))
            {
                oCol = (DBRecordListColumnExtra)Usual.ToObject(aColumns[(int)i - 1]);
                if (oCol.ShowCol && !Empty(oCol.cSelectDataAttribute))
                {
                    // A fresh parameter array for each clause keeps every join's parameters
                    // attached to its own clause.
                    aParams = new Array();
                    cFromPart = oCol.GetFromLeftJoinClause(aParams);
                    if (oExistingQueryPartsToAdd == null || (oExistingQueryPartsToAdd != null && !oExistingQueryPartsToAdd.ContainsLeftFromPart(cFromPart)))
                    {
                        oQueryPartsRes.AddLeftFromPart(cFromPart, aParams);
                    }

                    aParams = new Array();
                    cFromPart = oCol.GetFromJoinClause(aParams);
                    if (oExistingQueryPartsToAdd == null || (oExistingQueryPartsToAdd != null && !oExistingQueryPartsToAdd.ContainsFromPart(cFromPart)))
                    {
                        oQueryPartsRes.AddFromPart(cFromPart, aParams);
                    }

                    selectPart.Append(", ").Append(oCol.cSelectDataAttribute).Append(" AS ").Append(oCol.cGetDataAttribute);
                }
            }
        }
        oQueryPartsRes.SelectPart = selectPart.ToString();

        return oQueryPartsRes;
    }

    /// <summary>
    /// Reads one result row: "DT" and "D" columns are read as date/time values and all others
    /// through FieldGetByName. Entries follow aExtraCols order, the same order BuildListView used
    /// to assign DataColIndex.
    /// </summary>
    public virtual Array _FillExtraDataForRow(SQLQuery oQuery)
    {
        DBRecordListColumnExtra oCol;

        Array oDataOut = new Array();

        for (uint i = 1, nCount = ALen(aExtraCols); i <= nCount; i++)
        {
            oCol = (DBRecordListColumnExtra)Usual.ToObject(aExtraCols[(int)i - 1]);
            if (oCol.ShowCol)
            {
                if (oCol.Type == "DT" || oCol.Type == "D")
                {
                    AAdd(oDataOut, oQuery.FieldGetDateTimeByName(oCol.cGetDataAttribute));
                }
                else
                {
                    AAdd(oDataOut, oQuery.FieldGetByName(oCol.cGetDataAttribute));
                }
            }
        }

        return oDataOut;
    }

    /// <summary>
    /// Returns "" whenever no value can be shown: row 0, a row past the end of aExtraColData, a
    /// hidden column, or a DataColIndex outside 1 to the row's length. Example: DataColIndex 2 on
    /// row 5 reads aExtraColData[4][1].
    /// </summary>
    private object _GetExtraColumnValue(DBRecordListColumnExtra oCol, uint nRowNo)
    {
        if (nRowNo == 0 || nRowNo > ALen(aExtraColData))
        {
            // no data stored for the given row no.
            return "";
        }

        if (!oCol.ShowCol)
        {
            // hidden column so don't return any actual data
            return "";
        }

        if (oCol.DataColIndex > ALen((Array)aExtraColData[(int)nRowNo - 1]) || oCol.DataColIndex <= 0)
        {
            return "";
        }

        return Usual.ToObject(((Array)aExtraColData[(int)nRowNo - 1])[(int)oCol.DataColIndex - 1]);
    }
    
    /// <summary>
    /// Extra columns are answered from the stored row data. Other columns go to the base class, and
    /// an empty column gives "".
    /// </summary>
    public override Object _GetDBRecordValFromReflection(DBRecord oItem, DBRecordListColumn oCol, uint nRowNo)
    {
        if (Empty(oCol))
        {
            return "";
        }
        if (IsInstanceOf(oCol, "DBRecordListColumnExtra"))
        {
            return _GetExtraColumnValue((DBRecordListColumnExtra)oCol, nRowNo);
        }
        return base._GetDBRecordValFromReflection(oItem, oCol, nRowNo);
    }

    /// <summary>
    /// Same routing as _GetDBRecordValFromReflection, but the value is wrapped in a Usual.
    /// </summary>
    public override Usual _GetDBRecordVal(DBRecord oItem, DBRecordListColumn oColIn, uint nRowNo)
    {
        if (Empty(oColIn))
        {
            return "";
        }
        if (IsInstanceOf(oColIn, "DBRecordListColumnExtra"))
        {
            return new Usual(_GetExtraColumnValue((DBRecordListColumnExtra)oColIn, nRowNo));
        }
        return base._GetDBRecordVal(oItem, oColIn, nRowNo);
    }

    public override void _WriteColumnSettings(bool lClear)
    {
        // Unhiding first lets the settings be written with the extra columns' real visibility and
        // saved widths, not the zero widths used while hidden.
        if (!lClear)
        {
            this.ShowExtraCols(true);
        }
        base._WriteColumnSettings(lClear);
    }


    /// <summary>
    /// Rebuilds aExtraCols from scratch after the base build. Only shown extra columns get
    /// DataColIndex values, counted 1, 2, ...; e.g. columns [plain, A shown, B hidden, C shown]
    /// give A=1 and C=2.
    /// </summary>
    public override void BuildListView(params Usual[] aParams)
    {
        uint i, nCount;
        DBRecordListColumnExtra oCol;

        base.BuildListView();

        aExtraCols = new Array();

        uint i2 = 1;
        for (i = 1, nCount = ALen(this.aColumns); i <= nCount; i++)
        {
            if (IsInstanceOfUsual(aColumns[(int)i - 1], "DBRecordListColumnExtra"))
            {
                oCol = (DBRecordListColumnExtra)Usual.ToObject(aColumns[(int)i - 1]);
                if (oCol.ShowCol)
                {
                    AAdd(aExtraCols, oCol);
                    oCol.DataColIndex = i2++;
                }
            }
        }
    }

    public override void EditColumnSettings(params Usual[] aParams)
    {
        uint i, nCount;
        DBRecordListColumn oCol;

        Array aPrevExtraNames = new Array();
        Array aAfterExtraNames = new Array();

        // First: save list of extra columns shown before editing
        nCount = ALen(aColumns);
        for (i = 1; i <= nCount; i++)
        {
            oCol = (DBRecordListColumn)Usual.ToObject(aColumns[(int)i - 1]);
            if (oCol.ShowCol && IsInstanceOf(oCol, "DBRecordListColumnExtra"))
            {
                AAdd(aPrevExtraNames, oCol.NameSym);
            }
        }

        if (lExtraColsHidden)
        {
            // show all extra cols in list for first dialog configuration
            // we store the hidden extra cols so we can revert back after the settings dialog has been closed
            this.ShowExtraCols(true);
            // ShowExtraCols(true) clears the flag, so it is set again to remember that the columns
            // must be hidden after the dialog closes.
            lExtraColsHidden = true;
        }

        DBRecordListColumnEditor oEditor = new DBRecordListColumnEditor(this, oProject, aColumns);
        oEditor.Show(3);
        // Result 1 is OK and 2 is Reset; any other result falls through to the cancel branch
        // below.
        if (oEditor.Result == 1 || oEditor.Result == 2)
        {
            // OK or Reset
            if (oEditor.Result == 2)
            {
                _WriteColumnSettings(true);
            }
            else
            {
                // save column order (in case it has been changed in editor dialog)
                // #584 - Column order is not reset correctly when editing columns
                aSavedColOrder = oListView.ColumnOrderArray;
            }

            nCount = ALen(aColumns);

            //now, see if there are any new Extra cols added
            //we want to determine this so we can call the parent's RefreshListView (to refresh the lattice columns) if necessary
            for (i = 1; i <= nCount; i++)
            {
                oCol = (DBRecordListColumn)Usual.ToObject(aColumns[(int)i - 1]);
                if (oCol.ShowCol && IsInstanceOf(oCol, "DBRecordListColumnExtra"))
                {
                    AAdd(aAfterExtraNames, oCol.NameSym);
                }
            }

            bool lRefreshLatticeCols = false;
            // A refresh is requested only when at least one extra column is shown afterwards and,
            // compared name by name in order, the list differs from before (including when there
            // were none before).
            if (ALen(aAfterExtraNames) > 0)
            {
                if (ALen(aPrevExtraNames) == 0)
                {
                    // no extra column names
                    // and we added extra cold so we refresh lattice cols
                    lRefreshLatticeCols = true;
                }
                else
                {
                    // there are already extra columns - check if the list of extra columns has changed
                    if (ALen(aAfterExtraNames) != ALen(aPrevExtraNames))
                    {
                        lRefreshLatticeCols = true;
                    }
                    else
                    {
                        nCount = ALen(aAfterExtraNames);
                        for (i = 1; i <= nCount; i++)
                        {
                            if (aAfterExtraNames[(int)i - 1] != aPrevExtraNames[(int)i - 1])
                            {
                                lRefreshLatticeCols = true;
                                break;
                            }
                        }
                    }
                }
            }

            lReadColumnSettingsInBuild = false;
            // The columns and aExtraCols are rebuilt from the edited column list, which also
            // reassigns DataColIndex.
            this.DeleteAllColumns();
            this.BuildListView();
            if (lExtraColsHidden)
            {
                // revert back to display only visible cols
                lExtraColsHidden = false;
                this.ShowExtraCols(false);
            }

            // The owner is only sent RefreshListView if it has that method.
            if (lRefreshLatticeCols && IsMethod(Usual.ToObject(this.Owner), "RefreshListView"))
            {
                // call parent's refresh listview to update lattice cols also
                Send(this.Owner, "RefreshListView");
            }
            this.RefreshListView();
        }
        else if (lExtraColsHidden)
        {
            // dialog cancelled - revert back to display only visible cols
            lExtraColsHidden = false;
            this.ShowExtraCols(false);
        }
    }

    public virtual void IfcSync(params Usual[] aParams)
    {
    }
    
    /// <summary>
    /// Show restores each extra column whose name was stored, using the width at the same position
    /// in the parallel array (AScan gives a 1-based position). Hide stores the name and width of
    /// each shown extra column and sets its width to 0. A column missing from the list view is
    /// logged; on show its width is skipped, and on hide 10 is stored so the two arrays stay
    /// aligned.
    /// </summary>
    public virtual void ShowExtraCols(bool lShow)
    {
        DBRecordListColumnExtra oCol;
        uint nCount2;

        uint i, nCount;
        nCount = ALen(aColumns);
        if (lShow)
        {
            if (!lExtraColsHidden)
            {
                return;
            }
            for (i = 1; i <= nCount; i++)
            {
                if (IsInstanceOfUsual(aColumns[(int)i - 1], "DBRecordListColumnExtra"))
                {
                    oCol = (DBRecordListColumnExtra)Usual.ToObject(aColumns[(int)i - 1]);
                    nCount2 = AScan(aHiddenExtraCols, oCol.NameSym);
                    if (nCount2 > 0)
                    {
                        oCol.ShowCol = true;
                        VO.ListViewColumn oLVC2 = (VO.ListViewColumn)Usual.ToObject(oListView.GetColumn(oCol.NameSym));
                        if (Empty(oLVC2))
                        {
                            Library_XSharp.Functions.DebugOutput("ERROR - about to show a column that does not exist in list", oCol.NameSym);
                        }
                        else
                        {
                            oLVC2.Width = aHiddenExtraColWidths[(int)nCount2 - 1];
                        }
                    }
                }
            }

            // The stored names and widths are dropped once restored, so a later hide starts from
            // empty arrays.
            aHiddenExtraCols = new Array();
            aHiddenExtraColWidths = new Array();

            lExtraColsHidden = false;
        }
        else
        {
            if (lExtraColsHidden)
            {
                return;
            }
            aHiddenExtraCols = new Array();
            aHiddenExtraColWidths = new Array();
            for (i = 1; i <= nCount; i++)
            {
                if (IsInstanceOfUsual(aColumns[(int)i - 1], "DBRecordListColumnExtra"))
                {
                    oCol = (DBRecordListColumnExtra)Usual.ToObject(aColumns[(int)i - 1]);
                    if (oCol.ShowCol)
                    {
                        // hide column
                        oCol.ShowCol = false;
                        // store in aHiddenExtraCols
                        AAdd(aHiddenExtraCols, oCol.NameSym);
                        VO.ListViewColumn oLVC = (VO.ListViewColumn)Usual.ToObject(oListView.GetColumn(oCol.NameSym));
                        if (Empty(oLVC))
                        {
                            Library_XSharp.Functions.DebugOutput("ERROR: about to hide a column that does not exist:", oCol.NameSym);
                            AAdd(aHiddenExtraColWidths, 10);
                        }
                        else
                        {
                            // store width in aHiddenExtraColWidths
                            AAdd(aHiddenExtraColWidths, oLVC.Width);
                            oLVC.Width = 0;
                        }
                    }
                }
            }
            lExtraColsHidden = true;
        }
    }


    // Refreshes the extra column data of the selected rows before the base class updates them
    public override void UpdateSelectedItems(params Usual[] aParams)
    {
        // Nothing is re-queried when there are no extra columns or no selected records; the base
        // update still runs at the end.
        if (ALen(aExtraCols) > 0)
        {
            Array aParamsOut = new Array();
            Array aSelectedItems = GetSelectedDBRecords();
            if (ALen(aSelectedItems) > 0)
            {
                // _BuildQuery is limited to the selected records and fills aParamsOut with the
                // parameters the query needs.
                string query = _BuildQuery(null, aSelectedItems, null, aParamsOut);
                SQLQuery oQuery = new SQLQuery(query, aParamsOut, false);

                // If the query fails, it is closed and the base update runs without refreshing any
                // extra data.
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    base.UpdateSelectedItems();
                    return;
                }

                int nItemIndex;
                Array aRow;

                while (!oQuery.EOF)
                {
                    // Each result row is mapped back to its list index. Indexes outside 1 to the
                    // length of aExtraColData are skipped, so rows without stored data are never
                    // written.
                    nItemIndex = GetItemIndexByQueryResult(oQuery);
                    if (nItemIndex > 0 && nItemIndex <= ALen(aExtraColData))
                    {
                        aRow = this._FillExtraDataForRow(oQuery);
                        this.aExtraColData[nItemIndex - 1] = aRow;
                    }
                    oQuery.Skip(1);
                }
                oQuery.Close();
            }
        }

        // important to call this after query has been closed so that it will be ok for other queries
        base.UpdateSelectedItems();
    }
}
