/*
 * Handles room actions for a project. GetItems runs the room list query, and the GetItem*
 * accessors then read the current row of oCurrentQuery, so GetItems must succeed before they are
 * used. Zone and zone-type lists are built row by row from SQL through factories. Modal selector
 * and search dialogs are opened, and messenger requests are published to open room dialogs. The
 * RFP view filter state has two parts: a default loaded from the database, and a last-used filter
 * restored from and written back to a per-project registry preference.
 */
using Library_XSharp;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Events;
using Frontend.Infrastructure.Notification;
using Languages;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Events;
using Torvoza.Galtenix.Library;
using VO;
using XSharp;
using XSharp.Internal;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;
using static Library_XSharp.Functions;

public class RoomManager : NewManager
{
    /// <summary>
    /// ShowModal is passed to the dialogs' Show calls, and ResultOk and ResultCancel are compared
    /// against each dialog's Result after it closes.
    /// </summary>
    private const int ShowModal = 3;
    private const int ResultOk = 1;
    private const int ResultCancel = 0;

    protected __Array aLevels;
    protected __Array aUsergroups;
    protected __Array aUsergroupTypes;
    /// <summary>
    /// Set only by LoadRfpViewFilter when exactly one default row exists, and otherwise left null.
    /// </summary>
    protected RfpViewFilter oDefaultRfpView;
    /// <summary>
    /// Restored by LoadLastUsedRfpViewFilter and then changed through the LastUsedRfpViewFilter
    /// setter, which persists every accepted change.
    /// </summary>
    protected RfpViewFilter oLastUsedRfpViewFilter;

    public virtual RfpViewFilter DefaultRfpViewFilter
    {
        get { return oDefaultRfpView; }
    }

    /// <summary>
    /// Falls back to the default when no last-used filter is set. It returns null when neither was
    /// loaded, for example when the constructor skipped loading because of the user's room rights.
    /// </summary>
    public virtual RfpViewFilter CurrentRfpViewFilter
    {
        get
        {
            if (LastUsedRfpViewFilter == null)
            {
                return DefaultRfpViewFilter;
            }
            else
            {
                return LastUsedRfpViewFilter;
            }
        }
    }

    public virtual RfpViewFilter LastUsedRfpViewFilter
    {
        get
        {
            return oLastUsedRfpViewFilter;
        }
        set
        {
            // There are two early exits: the same reference, or two non-null filters with the same
            // ViewType. Assigning a new instance of the current view type keeps the old instance
            // and writes nothing to the registry.
            var oValue = value;
            if (oLastUsedRfpViewFilter == oValue)
            {
                return;
            }
            if (oLastUsedRfpViewFilter != null && oValue != null && oLastUsedRfpViewFilter.ViewType == oValue.ViewType)
            {
                return;
            }
            oLastUsedRfpViewFilter = oValue;
            if (oValue == null)
            {
                // An empty string marks "no filter", and LoadLastUsedRfpViewFilter skips it
                // through its Empty check.
                oProject.WriteRegistryProjectPreference("LastUsedRfpViewFilter", "");
            }
            else
            {
                oProject.WriteRegistryProjectPreference("LastUsedRfpViewFilter", oValue.ViewType);
            }
        }
    }

    public virtual __Array LevelNames
    {
        // The names are re-read from RoomLevel and converted into a new VO array on every access.
        get { return StringArray2VoArray(RoomLevel.GetRoomFunctionStructureNames(oProject)); }
    }

    /// <summary>
    /// Accepts a single room or an array of rooms through RoomInputArray, and makes each room's
    /// equipment list of oListType unique. An empty array returns true.
    /// </summary>
    public virtual bool CreateUniqueEquipment(__Usual uRoom, Window oWin, Domain.EquipmentListType oListType)
    {
        bool dialog_shown = false;
        __Array aRooms = RoomInputArray(uRoom);
        Room oRoom;
        bool success = true;
        for (int i = 0; i < ALen(aRooms); i++)
        {
            oRoom = (Room)__Usual.ToObject(aRooms[i]);
            // NoEquipmentList converts without a prompt. Unique aborts at once with false, and
            // rooms earlier in the array stay converted. Any other status asks for confirmation,
            // titled with the room function number.
            switch (oRoom.EquipmentTypeFor(oListType))
            {
                case (int)Domain.EquipmentStatus.NoEquipmentList:
                    break;
                case (int)Domain.EquipmentStatus.Unique:
                    return false;
                default:
                    // dialog_shown becomes true after every processed room, so the question can
                    // only appear for the first room in the array. For example, with [A shared, B
                    // shared], A prompts and B converts without asking.
                    if (!dialog_shown && !YesNoBox(oRoom.RoomFunctionNumber, Language.GetLang("LANG_CHANGE_EQUIPMENT_TO_UNIQUE"), oWin))
                    {
                        return false;
                    }
                    break;
            }
            // success is overwritten on each pass, so the return value is the result for the last
            // room processed.
            success = oRoom.CreateUniqueEquipment(oListType);
            dialog_shown = true;
        }
        return success;
    }

    public virtual void EditRFP(AbstractRoom oRoom, ListWindowCommon oListWindow, bool lNewWindow)
    {
        if (oRoom == null)
        {
            return;
        }
        // Only the exact RESTRICTED_ACCESS level blocks editing here. Otherwise a request to open
        // the general information tab is published by room ID.
        if (oProject.User.RoomRights == Domain.PermissionLevel.RESTRICTED_ACCESS)
        {
            return;
        }
        var roomDialogRequest = new RequestRoomDialogById<Domain.Room>(oRoom.ID, null, RoomDialogTabType.GeneralInformation, 0, null);
        Messenger.GlobalMessenger.Publish(roomDialogRequest);
    }

    [ClipperCallingConvention(new string[] { })]
    public override SearchViewWindowResult GetAdvancedSearch(params __Usual[] args)
    {
        // Runs a modal search dialog and returns its search builder result only when the dialog
        // closes with ResultOk, and null otherwise.
        var oDlg = new RoomSearchViewWindow(new __Usual(oProject.ShellWindow), new __Usual(oProject));
        oDlg.Show(ShowModal);
        if (oDlg.Result == ResultOk)
        {
            return oDlg.SearchBuilderResult;
        }
        return null;
    }

    [ClipperCallingConvention(new string[] { })]
    public override string GetItemFuncNo(params __Usual[] args)
    {
        // Reads the current row of oCurrentQuery, so it depends on an earlier successful GetItems
        // and on the cursor position the caller has set.
        return FromDBToString(oCurrentQuery.FieldGetByName("room_func_no"));
    }

    [ClipperCallingConvention(new string[] { })]
    public override string GetItemId(params __Usual[] args)
    {
        return AllTrim(AsString(oCurrentQuery.FieldGetByName("id")));
    }

    [ClipperCallingConvention(new string[] { })]
    public override string GetItemParentLevelId(params __Usual[] args)
    {
        return AllTrim(AsString(oCurrentQuery.FieldGetByName("level")));
    }

    public override bool GetItems(string cString)
    {
        // An empty cString selects the default query: rooms whose level belongs to this project's
        // room function structure, ordered by function number.
        if (Empty(cString))
        {
            cString = "SELECT r.id, r.name, r.level, r.room_func_no, r.rfp_type FROM room r, " +
                "room_function_structure f WHERE r.level = f.id AND f.project_id = ? ORDER BY room_func_no";
        }
        // The project number is always bound as the single parameter, including for a
        // caller-supplied query.
        oCurrentQuery = new SQLQuery(cString, new __Array(new __Usual[] { oProject.Number }));
        if (!oCurrentQuery.Success)
        {
            // On failure the query is closed and false returned, so the GetItem* accessors must
            // not be called afterwards.
            oCurrentQuery.Close();
            return false;
        }
        oCurrentQuery.GoTop();
        return true;
    }

    [ClipperCallingConvention(new string[] { })]
    public override string GetItemTextValue(params __Usual[] args)
    {
        // Builds text such as "1.01 - Office" from the trimmed function number and the name of the
        // current row.
        return AllTrim(FromDBToString(oCurrentQuery.FieldGetByName("room_func_no"))) + " - " + FromDBToString(oCurrentQuery.FieldGetByName("name"));
    }

    [ClipperCallingConvention(new string[] { })]
    public override TreeItemDesc GetItemValue(params __Usual[] args)
    {
        // Wraps the current row's function number in a tree item description.
        return new TreeItemFuncNoDesc(2) { FuncNo = GetItemFuncNo() };
    }

    public virtual ZoneTopItem GetZoneTopItem(bool lUseCachedVersionIfPossible)
    {
        // Delegates to the project's RoomPreferencesManager, which decides whether the cached item
        // is used.
        return oProject.RoomPreferencesManager.GetZoneTopItem(lUseCachedVersionIfPossible);
    }

    public virtual __Array GetZones(string cType)
    {
        SQLQuery oQuery;
        ZoneFactory oFactory;
        Zone oZone;
        __Array aZones;
        oFactory = new ZoneFactory(new __Usual(oProject));
        aZones = new __Array();
        // cType is bound to zone_type. Each row is turned into a Zone by the factory until EOF,
        // and the query is then closed. No matching rows yields an empty array.
        oQuery = new SQLQuery("SELECT * FROM zone WHERE zone_type=? ORDER BY name", new __Array(new __Usual[] { cType }), false);
        while (!oQuery.EOF)
        {
            oZone = (Zone)oFactory.Create(oQuery, oProject);
            AAdd(aZones, new __Usual(oZone));
            oQuery.Skip(1);
        }
        oQuery.Close();
        return aZones;
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual __Array GetZoneTypes(params __Usual[] args)
    {
        SQLQuery oQuery;
        ZoneTypeFactory oFactory;
        ZoneType oZoneType;
        __Array aZoneTypes;
        oFactory = new ZoneTypeFactory(new __Usual(oProject));
        aZoneTypes = new __Array();
        // Same row-by-row pattern as GetZones, but the factory supplies the SQL text and no
        // parameters are bound.
        oQuery = new SQLQuery(oFactory.Query, null, false);
        while (!oQuery.EOF)
        {
            oZoneType = (ZoneType)oFactory.Create(oQuery, oProject);
            AAdd(aZoneTypes, new __Usual(oZoneType));
            oQuery.Skip(1);
        }
        oQuery.Close();
        return aZoneTypes;
    }

    public RoomManager(Project oProject) : base(oProject, new RoomAttributeBuilder(oProject))
    {
        // Both filters are loaded only for users whose RoomRights sort below RESTRICTED_ACCESS.
        // For other users both filters stay null.
        this.cReportSavedType = "Room";
        if (this.oProject.User.RoomRights < Domain.PermissionLevel.RESTRICTED_ACCESS)
        {
            this.LoadRfpViewFilter();
            this.LoadLastUsedRfpViewFilter();
        }
    }

    public virtual void LoadRfpViewFilter()
    {
        SQLQuery oQuery;
        oQuery = new SQLQuery("SELECT type FROM rfp_view_type WHERE default_type is true", null, false);
        // Zero or several default rows leave oDefaultRfpView unchanged. FieldGet(1) reads the
        // single selected column, type.
        if (oQuery.Success && oQuery.RowCount == 1)
        {
            oDefaultRfpView = new RfpViewFilter(oProject);
            oDefaultRfpView.SetViewType((string)oQuery.FieldGet(1));
        }
        oQuery.Close();
    }

    public virtual void LoadLastUsedRfpViewFilter()
    {
        string cViewFilterName;
        cViewFilterName = "";
        cViewFilterName = this.oProject.ReadRegistryProjectPreference("LastUsedRfpViewFilter");
        // The project's filter data is refreshed before the name check, so the stored name is
        // compared with the current filter names. A stale name is ignored.
        oProject.LoadRfpViewFilterData();
        if (!Empty(cViewFilterName) && oProject.RfpViewFilterNames.Any(x => x == (__Usual)cViewFilterName))
        {
            // The field is assigned directly rather than through the setter, so restoring a filter
            // writes nothing back to the registry.
            oLastUsedRfpViewFilter = new RfpViewFilter(oProject);
            oLastUsedRfpViewFilter.SetViewType(cViewFilterName);
        }
    }

    public virtual void OpenRoomArticleQuantityWindow(AbstractRoom oRoom, ListWindowCommon oListWindow, Domain.EquipmentListType oListType, bool lNewWindow)
    {
        if (oRoom == null)
        {
            return;
        }
        if (oProject.User.EquipmentRights == Domain.PermissionLevel.RESTRICTED_ACCESS)
        {
            return;
        }
        // A room without a list of this type can only continue after a list is created. Users
        // whose EquipmentRights are READ or higher, by enum order, return silently instead of
        // being asked.
        if (oRoom.EquipmentTypeFor(oListType) == (int)Domain.EquipmentStatus.NoEquipmentList)
        {
            if (oProject.User.EquipmentRights < Domain.PermissionLevel.READ)
            {
                if (YesNoBox(Language.GetLang("LANG_EQUIPMENT"), Language.GetLang("LANG_EQUIPMENT_NOT_CREATED_FOR_ROOM_CREATE"), oProject.ShellWindow))
                {
                    // The return value of CreateUniqueEquipment is not checked.
                    // CurrentRoomCoreChanged is published, and execution goes on to the dialog
                    // request.
                    this.CreateUniqueEquipment(new __Usual(oRoom), oProject.ShellWindow, oListType);
                    Messenger.GlobalMessenger.Publish(new CurrentRoomCoreChanged());
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        // Only Room instances get the equipment dialog request. Other AbstractRoom kinds, such as
        // standard rooms, fall through without a dialog.
        if (IsInstanceOf(oRoom, "ROOM"))
        {
            var roomDialogRequest = new RequestRoomDialogById<Domain.Room>(oRoom.ID, null, RoomDialogTabType.EquipmentTypeList, oListType.Id, null);
            Messenger.GlobalMessenger.Publish(roomDialogRequest);
        }
    }

    public virtual __Array RoomInputArray(__Usual uRoom)
    {
        __Array aRooms = null;
        // An array argument is returned as the same array object, a single Room is wrapped in a
        // new one-element array, and anything else gives null.
        if (UsualType(uRoom) == (uint)__UsualType.Array)
        {
            aRooms = (__Array)__Usual.ToObject(uRoom);
        }
        else if (IsInstanceOf(__Usual.ToObject(uRoom), "ROOM"))
        {
            aRooms = new __Array();
            AAdd(aRooms, uRoom);
        }
        return aRooms;
    }

    public virtual int SelectStandardRoom()
    {
        var oDlg = new StandardRoomSelectorDialog(oProject.ShellWindow, oProject, false, true, null, false, false);
        oDlg.ListView.Show();
        oDlg.Show(ShowModal);
        // Only ResultCancel returns 0. Any other result reads the ID column of the selected item,
        // parsed with Val, so "42" becomes 42.
        if (oDlg.Result == ResultCancel)
        {
            return 0;
        }
        return (int)Val(oDlg.GetSelectedItem.GetText(new __Symbol("ID")));
    }

    public virtual int SelectStandardRoomEquipmentTemplate(Domain.EquipmentListType oListType)
    {
        // The four selectors differ only in the constructor flags and the optional list-type list.
        // The list here holds just oListType.
        var oDlg = new StandardRoomSelectorDialog(oProject.ShellWindow, oProject, true, true, new List<Domain.EquipmentListType> { oListType }, false, false);
        oDlg.ListView.Show();
        oDlg.Show(ShowModal);
        if (oDlg.Result == ResultCancel)
        {
            return 0;
        }
        return (int)Val(oDlg.GetSelectedItem.GetText(new __Symbol("ID")));
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual int SelectStandardRoomRFPTemplate(params __Usual[] args)
    {
        var oDlg = new StandardRoomSelectorDialog(oProject.ShellWindow, oProject, true, true, null, true, false);
        oDlg.ListView.Show();
        oDlg.Show(ShowModal);
        if (oDlg.Result == ResultCancel)
        {
            return 0;
        }
        return (int)Val(oDlg.GetSelectedItem.GetText(new __Symbol("ID")));
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual int SelectStandardRoomSurfaceTreatmentTemplate(params __Usual[] args)
    {
        StandardRoomSelectorDialog oDlg;
        oDlg = new StandardRoomSelectorDialog(oProject.ShellWindow, oProject, true, true, null, false, true);
        oDlg.ListView.Show();
        oDlg.Show(ShowModal);
        if (oDlg.Result == ResultCancel)
        {
            return 0;
        }
        return (int)Val(oDlg.GetSelectedItem.GetText(new __Symbol("ID")));
    }

    public virtual void ShowItemDetails(int nItemId)
    {
        // Loads the article by ID and opens it through the project's ArticleManager, cast to
        // ArticleManager.
        var oArticle = new Article(nItemId, oProject);
        ((ArticleManager)oProject.ArticleManager).OpenArticle(oArticle, null);
    }

    public virtual void ShowQuantityRoomLog(int nRoomID, int oListTypeId)
    {
        // Builds the Room by ID. If the list type lookup yields null, ShowQuantityLog returns
        // without showing anything.
        var oRoom = new Room(nRoomID, oProject);
        var oListType = oProject.RoomPreferencesManager.EquipmentListTypeByID(oListTypeId);
        ShowQuantityLog(oRoom, oListType);
        return;
    }

    public virtual void ShowQuantityStandardRoomLog(int nRoomID, int oListTypeId)
    {
        // Same as ShowQuantityRoomLog but builds a StandardRoom, which makes ShowQuantityLog pick
        // the standard-room log type.
        var oRoom = new StandardRoom(nRoomID, oProject);
        var oListType = oProject.RoomPreferencesManager.EquipmentListTypeByID(oListTypeId);
        ShowQuantityLog(oRoom, oListType);
        return;
    }

    public virtual void ShowQuantityLog(AbstractRoom oRoom, Domain.EquipmentListType oListType)
    {
        string cRoomType = "";
        if (oRoom == null || oListType == null)
        {
            return;
        }
        // The log view type depends only on whether the room is a STANDARDROOM instance. Every
        // other AbstractRoom counts as a room.
        if (!IsInstanceOf(oRoom, "STANDARDROOM"))
        {
            cRoomType = "ENUM_LOG_VIEW_TYPE_ROOM";
        }
        else
        {
            cRoomType = "ENUM_LOG_VIEW_TYPE_STANDARD_ROOM";
        }
        var oDlg = new LogViewWindowItem(GetWpfMainWindowHandler(),
                                            new __Usual(oProject),
                                            cRoomType,
                                            new __Usual(oRoom),
                                            "ENUM_LOG_VIEW_SUB_TYPE_EQUIPMENT" + oListType.Id.ToString());
        oDlg.Show();
    }

    public virtual void ShowRFPLog(AbstractRoom oRoom)
    {
        string cRoomType = "";
        if (oRoom == null)
        {
            return;
        }
        if (!IsInstanceOf(oRoom, "STANDARDROOM"))
        {
            cRoomType = "ENUM_LOG_VIEW_TYPE_ROOM";
        }
        else
        {
            cRoomType = "ENUM_LOG_VIEW_TYPE_STANDARD_ROOM";
        }
        var oDlg = new LogViewWindowItem(GetWpfMainWindowHandler(),
                                            new __Usual(oProject),
                                            cRoomType,
                                            new __Usual(oRoom),
                                            "ENUM_LOG_VIEW_SUB_TYPE_RFP");
        oDlg.Show();
    }

    public virtual void ShowRoomLog(AbstractRoom oRoom)
    {
        string cRoomType = "";
        if (oRoom == null)
        {
            return;
        }
        if (!IsInstanceOf(oRoom, "STANDARDROOM"))
        {
            cRoomType = "ENUM_LOG_VIEW_TYPE_ROOM";
        }
        else
        {
            cRoomType = "ENUM_LOG_VIEW_TYPE_STANDARD_ROOM";
        }
        var oDlg = new LogViewWindowItem(GetWpfMainWindowHandler(),
                                            new __Usual(oProject),
                                            cRoomType,
                                            new __Usual(oRoom));
        oDlg.Show();
        return;
    }

    public virtual void ShowRoomSurfaceTreatmentLog(AbstractRoom oRoom)
    {
        string cRoomType = "";
        if (oRoom == null)
        {
            return;
        }
        if (!IsInstanceOf(oRoom, "STANDARDROOM"))
        {
            cRoomType = "ENUM_LOG_VIEW_TYPE_ROOM";
        }
        else
        {
            cRoomType = "ENUM_LOG_VIEW_TYPE_STANDARD_ROOM";
        }
        var oDlg = new LogViewWindowItem(GetWpfMainWindowHandler(),
                                            new __Usual(oProject),
                                            cRoomType,
                                            new __Usual(oRoom),
                                            "ENUM_LOG_VIEW_SUB_TYPE_RST");
        oDlg.Show();
        return;
    }

    public virtual void UnmarkRooms(__Array aRooms)
    {
        if (Empty(aRooms))
        {
            return;
        }
        // Users whose RoomRights sort above FULL_ACCESS cannot reactivate rooms.
        if (oProject.User.RoomRights > Domain.PermissionLevel.FULL_ACCESS)
        {
            return;
        }
        Room oRoom;
        var roomsForUnmark = new List<Room>();
        for (int i = 0; i < ALen(aRooms); i++)
        {
            // Each element must be a Room. Only marked rooms are collected, and no marked rooms
            // means no prompt is shown.
            oRoom = (Room)__Usual.ToObject(aRooms[i]);
            if (oRoom.IsMarked)
            {
                roomsForUnmark.Add(oRoom);
            }
        }

        if (roomsForUnmark.Count == 0)
        {
            return;
        }
        string question = "";
        // One room names its function number and name in the question. Several rooms give a count
        // instead, for example "... 3 rooms?".
        if (roomsForUnmark.Count == 1)
        {
            oRoom = roomsForUnmark[0];
            question = Language.GetLang("LANG_CONFIRM_REACTIVATION") + " " + oRoom.RoomFunctionNumber + " - " + oRoom.Name + "?";
        }
        else
        {
            question = Language.GetLang("LANG_CONFIRM_REACTIVATION") + " " + roomsForUnmark.Count.ToString() + " " + Language.GetLang("LANG_ROOMS") + "?";
        }
        if (YesNoWarningBox(Language.GetLang("LANG_REACTIVATE_ROOM"), question, oProject.ShellWindow))
        {
            // Rooms are unmarked only after confirmation, one Unmark call per collected room.
            foreach (Room roomToUnmark in roomsForUnmark)
            {
                roomToUnmark.Unmark();
            }
        }
        return;
    }
}
