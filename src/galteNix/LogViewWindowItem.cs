using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Dialogs.Legacy;
using Languages;
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using static XSharp.RT.Functions;

/// <summary>
/// The change-log window of one item: the logs of its log type (ENUM_LOG_VIEW_TYPE_*) read through
/// 030's LogRecordManager classes, each limited to the item. The log filter chooses one log (the
/// sub type ENUM_LOG_VIEW_SUB_TYPE_* preselects it) or all of them, and the log data filter limits
/// by old/new value, user and note. Double-clicking an entry shows its old and new value side by side.
/// </summary>
public class LogViewWindowItem : ResizableDialog, IVulcanDialog
{
    protected Project oProject;
    protected string cLogType = "";
    protected string cLogViewSubType = "";
    protected object oEntity;
    protected __Array aLogs;
    protected LogFilterGroupForLogs oLogsFilter;
    protected LogFilterGroupLogData oLogDataFilter;
    protected PushButton oSearchButton;
    protected LogViewWindowItemList oLogWin;

    public virtual EventHandler<int> DialogClosingEvent { get; set; }

    /// <summary>
    /// oOwner is the parent (a window or a window handle); the project, log type and item may come as
    /// USUALs.
    /// </summary>
    public LogViewWindowItem(object oOwner, object oProject, object cLogType, object oEntity, object cLogViewSubType = null)
        : base(oOwner)
    {
        this.oProject = (Project)_Unwrap(oProject);
        this.cLogType = (string)_Unwrap(cLogType) ?? "";
        this.oEntity = _Unwrap(oEntity);
        this.cLogViewSubType = (string)_Unwrap(cLogViewSubType) ?? "";
        Caption = Language.GetLang("LANG_LOG");

        aLogs = BuildLogs(this.oProject, this.cLogType);
        oLogsFilter = new LogFilterGroupForLogs(aLogs, this.cLogViewSubType);
        oLogsFilter.Draw(10, 10, null, this);
        oLogDataFilter = new LogFilterGroupLogData();
        oLogDataFilter.Draw(420, 10, null, this);
        oSearchButton = new PushButton(this, 100, new Point(830, 10), new Dimension(100, 24), Language.GetLang("LANG_SEARCH"));
        oSearchButton.Show();

        oLogWin = new LogViewWindowItemList(this, this.oProject);
        oLogWin.Show();
        Search();
    }

    private static object _Unwrap(object o)
    {
        return o is __Usual u ? (u.IsNil ? null : __Usual.ToObject(u)) : o;
    }

    /// <summary>The log record managers of the log type, with the sub type each one stands for.</summary>
    public static __Array BuildLogs(Project oProject, string cLogType)
    {
        var aRes = new __Array();
        switch (cLogType)
        {
            case "ENUM_LOG_VIEW_TYPE_ARTICLE":
                AAdd(aRes, new LogRecordManagerArticleData(oProject, Language.GetLang("LANG_ARTICLE_LOG")));
                break;
            case "ENUM_LOG_VIEW_TYPE_ROOM":
                AAdd(aRes, new LogRecordManagerRoomHistory(oProject, Language.GetLang("LANG_ROOM")));
                AAdd(aRes, new LogRecordManagerRoomRFP(oProject, Language.GetLang("LANG_RFP"), "log_rfp_data_room", "rfp", "ENUM_LOG_VIEW_SUB_TYPE_RFP"));
                AAdd(aRes, new LogRecordManagerRoomDynData(oProject, Language.GetLang("LANG_ROOM_SURFACE_TREATMENT"), "log_room_surface_treatment_data_room", "room_surface_treatment", "ENUM_LOG_VIEW_SUB_TYPE_RST"));
                foreach (Domain.EquipmentListType oListType in oProject.RoomPreferencesManager.EquipmentListTypes)
                {
                    // Each equipment list logs its quantities and the data of its instances.
                    AAdd(aRes, new LogRecordManagerEquipmentAndInstance(oProject, oListType.Name, "ENUM_LOG_VIEW_SUB_TYPE_EQUIPMENT" + oListType.Id.ToString(),
                        new LogRecordManager[] {
                            new LogRecordManagerEquipmentInRoom(oProject, oListType.Name, oListType),
                            new LogRecordManagerRoomInstanceData(oProject, oListType.Name, "log_article_instance_data_room", "article_instance", oListType) },
                        false));
                }
                break;
            case "ENUM_LOG_VIEW_TYPE_STANDARD_ROOM":
                AAdd(aRes, _SimpleLog<LogRecordManagerSimpleStdRoomLogs>(oProject, Language.GetLang("LANG_STANDARD_ROOM"), "log_standard_room", "s.room_func_no",
                    "log_standard_room log JOIN standard_room s ON s.id = log.room ", 2, ""));
                AAdd(aRes, _SimpleLog<LogRecordManagerSimpleStdRoomRFPLogs>(oProject, Language.GetLang("LANG_RFP"), "log_rfp_data_std_room", "s.room_func_no",
                    "log_rfp_data_std_room log JOIN standard_room s ON s.id = log.room ", 2, "", "ENUM_LOG_VIEW_SUB_TYPE_RFP"));
                AAdd(aRes, _SimpleLog<LogRecordManagerSimpleStdRoomLogs>(oProject, Language.GetLang("LANG_ROOM_SURFACE_TREATMENT"), "log_room_surface_treatment_data_std_room", "s.room_func_no",
                    "log_room_surface_treatment_data_std_room log JOIN standard_room s ON s.id = log.room ", 5, "", "ENUM_LOG_VIEW_SUB_TYPE_RST"));
                foreach (Domain.EquipmentListType oListType in oProject.RoomPreferencesManager.EquipmentListTypes)
                {
                    AAdd(aRes, new LogRecordManagerSimpleStdRoomEquipmentLogs(oProject, oListType.Name, "log_article_std_room_quantity",
                        _SimpleFields("s.room_func_no", "log_article_std_room_quantity"),
                        "FROM log_article_std_room_quantity log JOIN standard_room s ON s.id = log.room " + _ChangeListJoin, "s.room_func_no", 3, true, "",
                        "ENUM_LOG_VIEW_SUB_TYPE_EQUIPMENT" + oListType.Id.ToString(), oListType));
                }
                break;
            case "ENUM_LOG_VIEW_TYPE_EXISTING_EQUIPMENT":
                AAdd(aRes, _SimpleLog<LogRecordManagerSimpleExistingEquipment>(oProject, Language.GetLang("LANG_EXISTING_EQUIPMENT"), "log_existing_article", "a.registration_no",
                    "log_existing_article log JOIN article_existing_equipment a ON a.id = log.existing_article ", 3, "a.project_id"));
                break;
            case "ENUM_LOG_VIEW_TYPE_PURCHASE_OCCURRENCE":
                AAdd(aRes, _SimpleLog<LogRecordManagerSimplePurchaseOccurrence>(oProject, Language.GetLang("LANG_PURCHASE_OCCURRENCE"), "purchase_occurrence_log", "log.occurrence_id::text",
                    "purchase_occurrence_log log ", 4, ""));
                break;
            case "ENUM_LOG_VIEW_TYPE_MIDAFEN":
                AAdd(aRes, new LogRecordManagerSimpleTdbComponent(oProject, Language.GetLang("LANG_COMPONENT"), "tdb_component_log",
                    "log.username, log.old_value, log.new_value, log.note, log.field, log.action", "", "", 6, false, "", ""));
                AAdd(aRes, _SimpleLog<LogRecordManagerSimpleTdbSystem>(oProject, Language.GetLang("LANG_SYSTEM"), "tdb_system_log", "s.system_number",
                    "tdb_system_log log JOIN tdb_system s ON s.id = log.system_id ", 6, "s.project_id"));
                AAdd(aRes, _SimpleLog<LogRecordManagerSimpleTdbMaintenance>(oProject, Language.GetLang("LANG_MAINTENANCE"), "tdb_maintenance_log", "m.name",
                    "tdb_maintenance_log log JOIN tdb_maintenance m ON m.id = log.maintenance_id ", 6, "m.project_id"));
                break;
            case "ENUM_LOG_VIEW_TYPE_PURCHASE":
                AAdd(aRes, _PurchaseLog<LogRecordManagerSimpleTenderGroup>(oProject, Language.GetLang("LANG_TENDER_GROUP"), "article_tender_structure_log", "t.name",
                    "article_tender_structure_log log JOIN article_tender_structure t USING (level_id) ", "t.project_id"));
                AAdd(aRes, _PurchaseLog<LogRecordManagerSimpleTender>(oProject, Language.GetLang("LANG_TENDER"), "tender_log", "t.tender_no",
                    "tender_log log JOIN tender t USING (tender_id) ", "t.project_id"));
                AAdd(aRes, _PurchaseLog<LogRecordManagerSimpleOffer>(oProject, Language.GetLang("LANG_OFFER"), "offer_log", "t.tender_id::text",
                    "offer_log log JOIN offer t USING (tender_id, supplier_id) ", ""));
                AAdd(aRes, _PurchaseLog<LogRecordManagerSimpleAgreement>(oProject, Language.GetLang("LANG_AGREEMENT"), "agreement_log", "a.name",
                    "agreement_log log JOIN agreement a USING (tender_id, agreement_id) ", ""));
                AAdd(aRes, _PurchaseLog<LogRecordManagerSimpleOrder>(oProject, Language.GetLang("LANG_ORDER"), "tender_order_log", "o.no",
                    "tender_order_log log JOIN tender_order o USING (order_id, agreement_id, tender_id) ", ""));
                break;
        }
        return aRes;
    }

    private const string _ChangeListJoin = "LEFT JOIN change_list cl ON cl.id = log.change_list ";

    /// <summary>The columns LogRecordSimple reads, with the item number and the log table of the row.</summary>
    private static string _SimpleFields(string cItemNoAttr, string cLogTable)
    {
        return cItemNoAttr + " AS item_no, '" + cLogTable + "' AS tablename, log.username, log.old_value, log.new_value, log.note, log.field, log.action, log.change_list, cl.name AS cl_name";
    }

    private static LogRecordManager _SimpleLog<T>(Project oProject, string cLogName, string cLogTable, string cItemNoAttr, string cFrom, int nPermissionGroup, string cLimitToProjectAttrib, string cSubType = "")
    {
        return (LogRecordManager)Activator.CreateInstance(typeof(T), oProject, cLogName, cLogTable, _SimpleFields(cItemNoAttr, cLogTable),
            "FROM " + cFrom + _ChangeListJoin, cItemNoAttr, nPermissionGroup, true, cLimitToProjectAttrib, cSubType);
    }

    private static LogRecordManager _PurchaseLog<T>(Project oProject, string cLogName, string cLogTable, string cItemNoAttr, string cFrom, string cLimitToProjectAttrib)
    {
        return (LogRecordManager)Activator.CreateInstance(typeof(T), oProject, cLogName, cLogTable, _SimpleFields(cItemNoAttr, cLogTable),
            "FROM " + cFrom + _ChangeListJoin, cItemNoAttr, 4, true, cLimitToProjectAttrib, "", "");
    }

    /// <summary>Reads the logs the filters choose, limited to the item, newest first.</summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void Search(params __Usual[] args)
    {
        var oRestriction = new SearchViewWindowResult(0, oProject);
        oLogsFilter.GetRestriction(oRestriction);
        oLogDataFilter.GetRestriction(oRestriction);
        Library_XSharp.Functions.ShowWaitCursor();
        oLogWin.Items = ReadLogRecords(oLogsFilter.GetLogs(), oRestriction, oEntity);
        Library_XSharp.Functions.ShowNormalCursor();
    }

    /// <summary>
    /// Each log is read with its own copy of the restriction, limited to the item; a log that cannot
    /// be limited to the item (another kind of item) is left out. The parts of a log's query are joined
    /// with UNION ALL, and every row is handed to the log that its "tablename" column names.
    /// </summary>
    public static __Array ReadLogRecords(__Array aLogManagers, SearchViewWindowResult oRestriction, object oEntity)
    {
        var aRes = new __Array();
        foreach (__Usual uLog in aLogManagers)
        {
            var oLog = (LogRecordManager)__Usual.ToObject(uLog);
            var oLogRestriction = new SearchViewWindowResult(oRestriction);
            if (oEntity != null && !oLog.LimitToObject(oEntity, oLogRestriction, false))
            {
                continue;
            }
            string cSQL = "";
            var aParams = new __Array();
            foreach (var oInfo in oLog.GetLogQuery(oLogRestriction))
            {
                if (cSQL.Length > 0)
                {
                    cSQL += " UNION ALL ";
                }
                cSQL += oInfo.SelectPart + " " + oInfo.FromPart + " " + oInfo.WherePart;
                Library_XSharp.Functions.AAppend(aParams, oInfo.SelectParams);
                Library_XSharp.Functions.AAppend(aParams, oInfo.FromWhereParams);
            }
            var oQuery = new SQLQuery(cSQL + " ORDER BY time DESC", aParams);
            if (oQuery.Success)
            {
                while (!oQuery.EOF)
                {
                    oLog.BuildLogRecord(oQuery, Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("tablename")), aRes);
                    oQuery.Skip();
                }
            }
            oQuery.Close();
        }
        // The logs of several tables are shown together, newest first.
        var aSorted = aRes.Select(u => (LogRecordNew)__Usual.ToObject(u)).OrderByDescending(o => o.When).ToList();
        var aResult = new __Array();
        foreach (var oRec in aSorted)
        {
            AAdd(aResult, new __Usual(oRec));
        }
        return aResult;
    }

    public override __Usual ButtonClick(params __Usual[] args)
    {
        var oEvent = args != null && args.Length > 0 ? __Usual.ToObject(args[0]) as ControlEvent : null;
        if (oEvent != null && oEvent.Control == oSearchButton)
        {
            Search();
            return __Usual._NIL;
        }
        return base.ButtonClick(args);
    }

    public override __Usual ListBoxSelect(params __Usual[] args)
    {
        // The log filter redraws itself when a log or a restriction is chosen.
        var oEvent = args != null && args.Length > 0 ? __Usual.ToObject(args[0]) as ControlEvent : null;
        if (oEvent != null && oEvent.Control is ComboBox oCB)
        {
            oLogsFilter.Draw(10, 10, oCB, this);
        }
        return __Usual._NIL;
    }

    /// <summary>Shows one entry's old and new value.</summary>
    public virtual void ShowLogRecord(LogRecordNew oLog)
    {
        var oDlg = new LogDiffDialog(this);
        oDlg.SetLogRecord(oLog);
        oDlg.Show();
    }

    public virtual void Focus()
    {
        SetFocus();
    }

    public virtual unsafe IntPtr GetHandle()
    {
        return (IntPtr)Handle();
    }

    public virtual string GetCaption()
    {
        return Caption;
    }

    /// <summary>
    /// Closing the window ends the dialog service's wait: subscribers get 0 before the base teardown.
    /// </summary>
    public override __Usual Destroy(params __Usual[] args)
    {
        if (DialogClosingEvent != null)
        {
            DialogClosingEvent.Invoke(this, 0);
        }
        return base.Destroy();
    }
}

/// <summary>The entries of LogViewWindowItem: when, who, which log, what, old and new value, note.</summary>
public class LogViewWindowItemList : DBRecordListWindow
{
    public LogViewWindowItemList(LogViewWindowItem oOwner, Project oProject)
        : base(oOwner, oProject)
    {
        ReadOnly = true;
        ListViewColumFields = new __Array(new __Usual[] { "WhenFormatted", "User", "LogName", "What", "OldValue", "NewValue", "Comment" });
        ListViewColumNames = new __Array(new __Usual[] { Language.GetLang("LANG_TIME"), Language.GetLang("LANG_USERNAME"), Language.GetLang("LANG_LOG"),
            Language.GetLang("LANG_FIELD"), Language.GetLang("LANG_OLD_VALUE"), Language.GetLang("LANG_NEW_VALUE"), Language.GetLang("LANG_NOTE") });
        ListViewColumWidth = new __Array(new __Usual[] { 120, 80, 100, 150, 150, 150, 150 });
        ListViewColumType = new __Array(new __Usual[] { "C", "C", "C", "C", "C", "C", "C" });
        BuildListView();
    }

    public override void DoOpen(DBRecord oItem)
    {
        ((LogViewWindowItem)__Usual.ToObject(Owner)).ShowLogRecord((LogRecordNew)oItem);
    }
}
