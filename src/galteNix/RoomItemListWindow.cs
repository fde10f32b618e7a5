/*
 * A room list window for a project. It loads rooms for a chosen level, a zone, a quick search or
 * an advanced search: `_BuildQuery` assembles parameterised SQL, `_GetRoomsFromQuery` turns each
 * row into a `Room`, and `Load` stores the result in `Items`. `Load` remembers the current level
 * or search so that `RefreshListView` can re-run it, for example after the show-deleted checkbox
 * changes `lShowDeletedRooms`. Context and toolbar menus are rebuilt in `MenuInit`: `_DoBuildMenu`
 * chooses which items appear, and `_EnableDisableMenu` then enables them from the selection and
 * its room types.
 */
#pragma warning disable 108
#pragma warning disable 162

using System;
using XSharp;
using Domain;
using Languages;
using Desktop.Common.Wcf;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.Events;
using DREAM;
using Room = Torvoza.Galtenix.Classes.Room;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;
using static syriVik.Functions;

public partial class RoomItemListWindow : RoomListAndTabWindow
{
    /// <summary>
    /// Handed to the `SearchDropDownMenu` that `_AddToolBar` attaches to the Find button.
    /// </summary>
    protected RoomManager oManager;
    protected VO.CheckBox oShowDeletedRoomsCB;
    protected VO.CheckBox oShowIFCDataCB;
    protected VO.SingleLineEdit oQuickSearchSLE;
    /// <summary>
    /// Set to true only while `Highlight` changes the selection from code, then reset to false.
    /// </summary>
    protected bool lSuspendSelectionChanged;
    /// <summary>
    /// `Load` clears this field and `oCurrentoAdvancedSearch` on every call and then sets at most
    /// one of them. `RefreshListView` uses whichever is set to reload the list.
    /// </summary>
    protected LevelItem oCurrentLevel;
    protected SearchViewWindowResult oCurrentoAdvancedSearch;
    /// <summary>
    /// Mirrors the deleted-rooms checkbox. While it is false, `_BuildQuery` adds a `deleted=FALSE`
    /// filter.
    /// </summary>
    protected bool lShowDeletedRooms;
    /// <summary>
    /// The ArchiCAD item appears in the context menu only when this link is set, exactly one row is
    /// selected and `CadInstanceIsRunning` reports true. The Revit link below follows the same
    /// rule.
    /// </summary>
    protected IDbToModelWcfClient oArchiCadLink;
    protected IDbToModelWcfClient oRevitLink;

    public override __Array Items
    {
        set
        {
            // The base setter fills the list view first. When the new array and the view both hold
            // rows, the first row (index 1, since the view is 1-based) is then selected and
            // focused so the keyboard has a starting row.
            base.Items = value;
            if (ALen(value) > 0 && oListView.ItemCount > 0)
            {
                VO.ListViewItem oLVI = (VO.ListViewItem)__Usual.ToObject(oListView.GetItemAttributes(1));
                oLVI.Selected = true;
                oLVI.Focused = true;
                oListView.SetItemAttributes(new __Usual(oLVI));
            }
        }
    }

    public virtual void _AddToolBar(params __Usual[] paramList)
    {
        // Builds the window menu and the toolbar. Setting `Menu` before `ToolBar` lets the toolbar
        // items that take `oMenu` refer to a menu already attached to the window.
        _Menu oMenu = new _Menu(new __Usual(oProject), 888);
        this.Menu = new __Usual(oMenu);
        _ToolbarWithIcons oToolbar = new _ToolbarWithIcons(new __Usual(oProject), 2);
        oToolbar.AppendItemAID(ID_IDM_MENU_NEW, new Resource_IDT_ADD(), oMenu);
        // New starts disabled. `_EnableDisableToolbarItems` enables it later, once a leaf room
        // level or a zone is loaded.
        oToolbar.DisableItem(ID_IDM_MENU_NEW);
        // Keeps the returned button id so the drop-down of equipment lists can be attached to this
        // Open button further down.
        int nID = oToolbar.AppendItemParams(String2Symbol("OPEN"), Language.GetLang("LANG_OPEN") + "...", "", new Resource_IDT_FOLDER_OPEN(), 3, 2, 0, oMenu);
        oToolbar.AppendItemAID(1090, new Resource_IDT_PRINTER(), null);
        this.ToolBar = new __Usual(oToolbar);
        // The checkbox and quick-search edit are created with this window as owner, so their
        // events arrive in this window's handlers. `ButtonClick` compares against
        // `oShowDeletedRoomsCB` to react to the checkbox.
        oShowDeletedRoomsCB = new VO.CheckBox(new __Usual(this), 988, new __Usual(new VO.Point(0, 0)), new __Usual(new VO.Dimension(20, 10)));
        oToolbar.AddBand(String2Symbol("DELETEDROOMBAND"), new __Usual(oShowDeletedRoomsCB), -1, 20, 20, Language.GetLang("LANG_SHOW_MARKED_ROOMS"));

        oQuickSearchSLE = new SearchSingleLineEdit(new __Usual(this), 777, new __Usual(new VO.Point(0, 0)), new __Usual(new VO.Dimension(20, 150)));
        oQuickSearchSLE.SetStyle(VOWin32APILibrary.Functions.WS_BORDER, false);
        oQuickSearchSLE.SetStyle(VOWin32APILibrary.Functions.ES_WANTRETURN, false);

        oQuickSearchSLE.ToolTipText = Language.GetLang("LANG_ENTER_SEARCH_QUERY_PRESS_ENTER_ROOM");
        oQuickSearchSLE.SetCueBanner(Language.GetLang("LANG_F3_BRINGS_YOU_HERE"));
        oToolbar.AddBand(String2Symbol("SEARCHBAND"), new __Usual(oQuickSearchSLE), -1, 120, 20, Language.GetLang("LANG_QUICK_SEARCH"));

        // `nCount` numbers the equipment list types in project order to build the shortcut hint
        // shown after each name.
        int nCount = 1;
        string strList = "";
        ContextMenu oContextMenu = new ContextMenu(new __Array(new __Usual[] { ID_IDM_OPENFIRSTLIST, ID_IDM_OPENSECONDLIST, ID_IDM_OPENTHIRDLIST }), new __Usual(oProject), 2, 3);
        foreach (EquipmentListType t in oProject.RoomPreferencesManager.EquipmentListTypes)
        {
            // The first list type gets two shortcuts and the rest get one each. With three types
            // the captions end in "CTRL+1, CTRL+RETURN", "CTRL+2" and "CTRL+3".
            if (nCount == 1)
            {
                strList = "\tCTRL+1, CTRL+RETURN";
            }
            else
            {
                strList = "\tCTRL+" + AsString(nCount);
            }
            // The list type travels as cargo on the context-menu item. Registering its AID and
            // hyperlabel with `oMenu` lets the main menu route and label the command.
            Torvoza.Galtenix.Classes.Action oDD = oContextMenu.AddItemWithCargo(t.Name + strList, String2Symbol("OPENEQUIPMENTLIST"), 3, true, new __Usual(t));
            oMenu.RegisterItem(oDD.AID, new __Usual(oDD.HyperLabel));
            nCount++;
        }
        // The three fixed open-list ids are registered too, so they resolve even when fewer
        // equipment list types exist.
        oMenu.RegisterItemByAID(ID_IDM_OPENFIRSTLIST);
        oMenu.RegisterItemByAID(ID_IDM_OPENSECONDLIST);
        oMenu.RegisterItemByAID(ID_IDM_OPENTHIRDLIST);
        oToolbar.EnableButtonDropDown(nID, oContextMenu, true);
        oToolbar.AppendItemAID(ID_IDM_MENU_FIND, new Resource_IDT_FIND(), oMenu);
        oToolbar.EnableButtonDropDown(ID_IDM_MENU_FIND, new SearchDropDownMenu(new __Usual(oProject), 2, new __Usual(oManager), new __Usual(oMenu)), false);
    }

    /// <summary>
    /// Linear search of `aItems` for the room whose `ID` matches the query row's "id" column. It
    /// returns the 1-based position, or 0 when no item matches.
    /// </summary>
    public override int GetItemIndexByQueryResult(SQLQuery oQuery)
    {
        uint nCount = ALen(aItems);
        for (uint nI = 1; nI <= nCount; nI++)
        {
            if (IVarGet(__Usual.ToObject(aItems[(int)nI - 1]), "ID") == oQuery.FieldGetByName("id"))
            {
                return (int)nI;
            }
        }
        return 0;
    }

    /// <summary>
    /// Builds the room SELECT and appends its parameter values to `aParams` in placeholder order:
    /// FROM parameters first, then WHERE parameters, then the advanced-search WHERE parameters.
    /// Reordering the string concatenation without reordering the `AAppend` calls would bind values
    /// to the wrong `?`.
    /// </summary>
    public override string _BuildQuery(LevelItem oLevel, __Array aOnlyRooms, SearchViewWindowResult oAdvancedSearchRes, __Array aParams)
    {
        string cStatement = "";
        string cStatementFrom = "";
        string cStatementWhere = "";
        QueryPartsResult oQueryParts;
        __Array aFromParams = new __Array(new __Usual[0]);
        __Array aWhereParams = new __Array(new __Usual[0]);
        string cQuery = "";
        // An advanced search result takes precedence over both `aOnlyRooms` and `oLevel`. When one
        // is given, neither of the others is looked at.
        bool lAdvancedSearch = !Empty(oAdvancedSearchRes);
        oQueryParts = _BuildQueryParts(oAdvancedSearchRes);

        // Fixed column list, plus per-room function results and subqueries for gross/net factor
        // and whether any equipment list exists. Columns from `_BuildQueryParts` are appended when
        // that call returned something.
        cStatement =
            "SELECT r.id, r.name, r.created, r.created_by, r.rfp_created, r.rfp_created_by, r.equipment_created, r.equipment_created_by, r.room_func_no, r.level, r.no, r.rfp_type, " +
            "r.rfp_standard_room, r.drawing_no, r.drawing_name, r.arcitect_no, r.user_room_no, r.programmed_sqm, r.actual_sqm, r.deleted, r.description, r.room_note,  " +
            "r.treatment_circumference, r.treatment_height, r.room_surface_treatment_type, r.room_surface_treatment_created, r.room_surface_treatment_created_by, r.room_surface_treatment_standard_room, " +
            "r.wall_area_deduction, room_rfp_type(r.id), room_surface_treatment_type(r.id) as room_surface_treatment_type_text, " +
            "(SELECT room_function_structure.gross_net_factor FROM room_function_structure WHERE room_function_structure.id = r.level) as gross_net_factor, " +
            "(SELECT count(*)>0 FROM room_equipment_type WHERE room_id=r.id) as hasanyequipmentlists " + (Empty(oQueryParts) ? "" : oQueryParts.SelectPart);

        if (lAdvancedSearch)
        {
            // Advanced search spans the whole project: every room whose level belongs to a
            // structure row of this project number.
            cStatementFrom = " FROM room_function_structure f, room r ";
            cStatementWhere = " WHERE f.project_id = ? AND r.level=f.id ";
            AAdd(aWhereParams, oProject.Number);
        }
        else
        {
            if (!Empty(aOnlyRooms))
            {
                cStatementFrom = " FROM room r ";
                // One placeholder per room. For three rooms `Replicate` adds ",?" twice, giving
                // "IN (? ,?,?)", and the loop below adds the three IDs in the same order.
                cStatementWhere = " WHERE r.id IN (? " + Replicate(",?", ALen(aOnlyRooms) - 1) + ")";
                uint nRoomCount = ALen(aOnlyRooms);
                for (uint nI = 1; nI <= nRoomCount; nI++)
                {
                    AAdd(aWhereParams, IVarGet(__Usual.ToObject(aOnlyRooms[(int)nI - 1]), "ID"));
                }
            }
            else
            {
                // A zone is resolved by the `rooms_in_zone` function from zone type name, zone
                // name and project number, pushed in that argument order. "WHERE TRUE" gives the
                // later " AND ..." fragments a condition to attach to.
                if (IsInstanceOf(oLevel, "Zone"))
                {
                    cStatementFrom = " FROM room r JOIN rooms_in_zone(?,?,?) ON (r.id=rooms_in_zone)";
                    cStatementWhere = " WHERE TRUE ";
                    Zone oZone = (Zone)(object)oLevel;
                    AAdd(aFromParams, oZone.ZoneType.Name);
                    AAdd(aFromParams, oZone.Name);
                    AAdd(aFromParams, oProject.Number);
                }
                else
                {
                    // Any other level uses `get_room_below_level` on the level ID, joined to
                    // `room` by id.
                    cStatementFrom = " FROM get_room_below_level(?) rid(rid int4), room r ";
                    cStatementWhere = " WHERE rid.rid = r.id ";
                    AAdd(aFromParams, oLevel.ID);
                }
            }
        }

        // Extra FROM parts are appended in a fixed order: query-parts FROM, advanced-search FROM,
        // query-parts left FROM, then advanced-search left FROM. The advanced-search fragments are
        // skipped when their text already occurs in the FROM clause, so a table is not joined
        // twice.
        if (!Empty(oQueryParts))
        {
            cStatementFrom = cStatementFrom + oQueryParts.FromPart;
            Library_XSharp.Functions.AAppend(aFromParams, oQueryParts.FromParams);
        }

        if (!Empty(oAdvancedSearchRes))
        {
            if (!cStatementFrom.Contains(oAdvancedSearchRes.FromPart))
            {
                cStatementFrom = cStatementFrom + oAdvancedSearchRes.FromPart;
                Library_XSharp.Functions.AAppend(aFromParams, oAdvancedSearchRes.FromParams);
            }
        }

        if (!Empty(oQueryParts))
        {
            cStatementFrom = cStatementFrom + oQueryParts.LeftFromPart;
            Library_XSharp.Functions.AAppend(aFromParams, oQueryParts.LeftFromParams);
        }

        if (!Empty(oAdvancedSearchRes))
        {
            if (!cStatementFrom.Contains(oAdvancedSearchRes.LeftFromPart))
            {
                cStatementFrom = cStatementFrom + oAdvancedSearchRes.LeftFromPart;
                Library_XSharp.Functions.AAppend(aFromParams, oAdvancedSearchRes.LeftFromParams);
            }
        }

        // Each WHERE built above already holds a condition, so this can always start with AND.
        if (!lShowDeletedRooms)
        {
            cStatementWhere = cStatementWhere + " AND deleted=FALSE ";
        }

        cQuery = cStatement + cStatementFrom + cStatementWhere;
        Library_XSharp.Functions.AAppend(aParams, aFromParams);
        Library_XSharp.Functions.AAppend(aParams, aWhereParams);
        // The advanced WHERE fragment is appended after the deleted filter, and its parameters
        // after all earlier ones, matching its position in the SQL. Both branches then sort by
        // room function number.
        if (lAdvancedSearch)
        {
            cQuery = cQuery + " AND ";
            cQuery = cQuery + oAdvancedSearchRes.WherePart;
            Library_XSharp.Functions.AAppend(aParams, oAdvancedSearchRes.WhereParams);
            cQuery = cQuery + " ORDER BY r.room_func_no ";
        }
        else
        {
            cQuery = cQuery + " ORDER BY r.room_func_no ";
        }

        return cQuery;
    }

    /// <summary>
    /// Fills the dynamic context menu from the selection, the current level and the user's rights.
    /// `_EnableDisableMenu` runs afterwards in `MenuInit` and enables most of these items.
    /// </summary>
    public virtual void _DoBuildMenu(DynamicMenu oMenu)
    {
        bool lCanDoRoomRightsMenuItem = false;
        bool lSelection = !Empty(GetSelectedRooms());
        // "New" is offered only when a room level is loaded or an advanced search is active.
        bool lEmpty = IsInstanceOfUsual(new __Usual(oCurrentLevel), "RoomLevel") || !Empty(oCurrentoAdvancedSearch);

        if (lSelection)
        {
            oMenu.AppendItem(new __Usual(new RFPCreationMenu(new __Usual(oProject), 2)), 3, Language.GetLang("LANG_RFP"));
            oMenu.AppendItem(new __Usual(new RoomSurfaceTreatmentCreationMenu(new __Usual(oProject), 5)), 3, Language.GetLang("LANG_ROOM_SURFACE_TREATMENT"));
            // Equipment creation submenus, one per equipment list type, appear only when the
            // user's equipment rights value is below 4.
            if ((int)oProject.User.EquipmentRights < 4)
            {
                foreach (EquipmentListType oEquipmentListType in oProject.RoomPreferencesManager.EquipmentListTypes)
                {
                    oMenu.AppendItem(new __Usual(new EquipmentCreationMenu(oProject, 3, oEquipmentListType, GetSelectedRooms())), 3, oEquipmentListType.Name);
                }
            }
            oMenu.AppendItem(1238);
            oMenu.EnableItem(1238);
            User oUser;
            oUser = oProject.User;
            __Array aCache = GetSelectedRooms();
            if (ALen(aCache) > 0)
            {
                // The rights item 1119 needs at least one of the three rights values at 2 or
                // lower. With several rooms selected it is always offered. With one room it is
                // offered only when that room still lacks an RFP, a surface treatment or any
                // equipment list type (`EquipmentTypeFor` returns 0).
                if ((int)oUser.RoomRights <= 2 || (int)oUser.RoomSurfaceTreatmentRights <= 2 || (int)oUser.EquipmentRights <= 2)
                {
                    if (ALen(aCache) > 1)
                    {
                        lCanDoRoomRightsMenuItem = true;
                    }
                    else
                    {
                        Room oRoom;
                        oRoom = (Room)__Usual.ToObject(aCache[0]);
                        if (oRoom.RFPType == IRFPType.NOT_CREATED || oRoom.RoomSurfaceTreatmentType == IRoomSurfaceTreatmentType.NOT_CREATED)
                        {
                            lCanDoRoomRightsMenuItem = true;
                        }
                        else
                        {
                            foreach (EquipmentListType oEquipmentListType in oProject.RoomPreferencesManager.EquipmentListTypes)
                            {
                                if (oRoom.EquipmentTypeFor(oEquipmentListType) == 0)
                                {
                                    lCanDoRoomRightsMenuItem = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (lCanDoRoomRightsMenuItem)
                    {
                        oMenu.AppendItem(1119);
                        oMenu.EnableItem(1119);
                    }
                }
            }
            oMenu.AppendItem(ID_IDM_MENU_EDIT);
            oMenu.AppendItem(1055);
            oMenu.AppendItem(-1);
        }
        if (lSelection)
        {
            oMenu.AppendItem(-1, 3);
            // The CAD link items need exactly one selected row as well as a running CAD instance.
            if (!Empty(oArchiCadLink) && this.SelectedCount == 1 && oArchiCadLink.CadInstanceIsRunning())
            {
                oMenu.AppendItem(ID_IDM_ARCHICAD);
                oMenu.EnableItem(ID_IDM_ARCHICAD);
                oMenu.AppendItem(-1);
            }
            if (!Empty(oRevitLink) && this.SelectedCount == 1 && oRevitLink.CadInstanceIsRunning())
            {
                oMenu.AppendItem(ID_IDM_REVITLINK);
                oMenu.EnableItem(ID_IDM_REVITLINK);
                oMenu.AppendItem(-1);
            }
        }

        if (lEmpty)
        {
            oMenu.AppendItem(ID_IDM_MENU_NEW);
            // Enabling New also requires the level to have no children, so rooms are only created
            // on leaf levels.
            if (!Empty(oCurrentLevel) && !oCurrentLevel.HasChildren)
            {
                oMenu.EnableItem(ID_IDM_MENU_NEW);
            }
        }
        if (lSelection)
        {
            oMenu.AppendItem(ID_IDM_ADDZONE);
            oMenu.AppendItem(1051);
            if ((int)oProject.User.RoomRights == 1)
            {
                oMenu.AppendItem(ID_IDM_OPENROOMINWORD);
            }
            oMenu.AppendItem(1294);
            oMenu.AppendItem(1125);
        }

        oMenu.AppendItem(ID_IDM_MENU_FIND);
        oMenu.EnableItem(ID_IDM_MENU_FIND);

        oMenu.AppendItem(1320);
        oMenu.EnableItem(1320);

        // The default (double-click) action follows whichever rights value is lowest, with ties
        // falling through. With Room=2, Surface=2 and Equipment=1 the first equipment list is the
        // default. With Room=1 and Equipment=1 the room list wins.
        if ((int)oProject.User.EquipmentRights < (int)oProject.User.RoomRights && (int)oProject.User.EquipmentRights < (int)oProject.User.RoomSurfaceTreatmentRights)
        {
            oMenu.SetDefault(ID_IDM_OPENEQUIPMENTLIST_FIRST);
        }
        else if ((int)oProject.User.RoomSurfaceTreatmentRights < (int)oProject.User.RoomRights)
        {
            oMenu.SetDefault(ID_IDM_ROOMSURFACETREATMENTLIST);
        }
        else
        {
            oMenu.SetDefault(ID_IDM_ROOMLIST);
        }
    }

    /// <summary>
    /// Converts the selected list records to an array of `Room`s and drops any selected record that
    /// is not a `Room`. `GetSelectedRooms` passes false, which is the branch that collects the
    /// rooms.
    /// </summary>
    public virtual __Array _DoGetSelectedRooms(bool lOnlyWithoutSpace)
    {
        __Array aDBRecords;
        DBRecord oDBRecord;
        uint nI;
        uint nCount;
        __Array aRooms;
        aDBRecords = GetSelectedDBRecords();
        nCount = ALen(aDBRecords);
        aRooms = new __Array(new __Usual[0]);
        for (nI = 1; nI <= nCount; nI++)
        {
            oDBRecord = (DBRecord)__Usual.ToObject(aDBRecords[(int)nI - 1]);
            if (IsInstanceOfUsual(new __Usual(oDBRecord), "Room") && !lOnlyWithoutSpace)
            {
                AAdd(aRooms, new __Usual(oDBRecord));
            }
        }
        return aRooms;
    }

    /// <summary>
    /// Enables the items that `_DoBuildMenu` appended, based on the current selection. A submenu of
    /// type `RFPCreationMenu` or `RoomSurfaceTreatmentCreationMenu` also gets its per-type section
    /// set.
    /// </summary>
    public virtual void _EnableDisableMenu(_Menu oMenu)
    {
        Room oSelRoom;
        oSelRoom = GetSelectedRoom();

        if (lShowRoomCore)
        {
            oMenu.CheckItem(ID_IDM_SHOWROOMCORE);
        }
        else
        {
            oMenu.UncheckItem(ID_IDM_SHOWROOMCORE);
        }

        // `GetSelectedRoom` returns null unless the selected record is a `Room`. All
        // selection-dependent items below therefore stay in their default state when no room is
        // selected.
        if (!Empty(oSelRoom))
        {
            oMenu.EnableItem(1055);
            oMenu.EnableItem(ID_IDM_SHOWROOMCORE);
            if (this.SelectedCount == 1)
            {
                oMenu.EnableItem(1294);
                if (oSelRoom.RFPType > 0)
                {
                    oMenu.EnableItem(ID_IDM_OPENRFP);
                    oMenu.EnableItem(ID_IDM_CHECK_SIO);
                }
                if (oSelRoom.RoomSurfaceTreatmentType > 0)
                {
                    oMenu.EnableItem(ID_IDM_ROOMSURFACETREATMENTLIST);
                }
                if (!oSelRoom.IsMarked)
                {
                    oMenu.EnableItem(1125);
                }
            }
            oMenu.EnableItem(1048);
            // Scans the selection for marked (deleted) and unmarked rooms, stopping once both
            // kinds are found. Creation and zone actions need an unmarked room, and undo-mark
            // needs a marked one.
            bool lDeletedFound = false, lNonDeletedFound = false;
            uint nI, nCount;
            __Array aRooms = GetSelectedRooms();
            nCount = ALen(aRooms);
            for (nI = 1; nI <= nCount; nI++)
            {
                if (((Room)__Usual.ToObject(aRooms[(int)nI - 1])).IsMarked)
                {
                    lDeletedFound = true;
                }
                else
                {
                    lNonDeletedFound = true;
                }
                if (lDeletedFound && lNonDeletedFound)
                {
                    break;
                }
            }
            if (lNonDeletedFound)
            {
                oMenu.EnableItem(ID_IDM_ADDZONE);
                oMenu.EnableSubMenu(Language.GetLang("LANG_ADD_TO_ZONE"), true);
                oMenu.EnableSubMenu(Language.GetLang("LANG_RFP"), true);
                foreach (EquipmentListType oEquipmentListType in oProject.RoomPreferencesManager.EquipmentListTypes)
                {
                    oMenu.EnableSubMenu(oEquipmentListType.Name, true);
                }
                oMenu.EnableSubMenu(Language.GetLang("LANG_ROOM_SURFACE_TREATMENT"), true);
                oMenu.EnableItem(1190);
            }
            if (lDeletedFound)
            {
                oMenu.EnableItem(ID_IDM_UNDOMARK);
            }
        }
        if (IsInstanceOf(oMenu, "RFPCreationMenu"))
        {
            if (this.SelectedCount == 1)
            {
                if (!Empty(oSelRoom) && oSelRoom.RFPType > 1)
                {
                    oMenu.EnableItem(ID_IDM_SET_AS_REFERENCE_ROOM);
                }
                // With one selected row this reads `oSelRoom` without the null check used just
                // above.
                this.EnableRFPMenuSection(oMenu, oSelRoom.RFPType);
                oMenu.EnableItem(ID_IDM_ENABLERFP);
            }
            else if (this.SelectedCount > 1)
            {
                // For a multi-selection, the RFP section is enabled only when every room has the
                // same RFP type. Each room is compared with the previous one, which amounts to
                // comparing all of them. Delete is enabled if any room has a type above 0.
                bool lAllSameRFPType = true;
                bool lAtLeastOneHasRFPType = false;
                uint nI, nCount;
                __Array aRooms = GetSelectedRooms();
                nCount = ALen(aRooms);
                int nRFPType = ((Room)__Usual.ToObject(aRooms[0])).RFPType;
                for (nI = 1; nI <= nCount; nI++)
                {
                    Room oRoom = (Room)__Usual.ToObject(aRooms[(int)nI - 1]);
                    if (oRoom.RFPType > 0)
                    {
                        lAtLeastOneHasRFPType = true;
                    }
                    if (oRoom.RFPType != nRFPType)
                    {
                        lAllSameRFPType = false;
                    }
                    nRFPType = oRoom.RFPType;
                }
                if (lAtLeastOneHasRFPType)
                {
                    oMenu.EnableItem(ID_IDM_DELETE_RFP);
                }
                else
                {
                    oMenu.DisableItem(ID_IDM_DELETE_RFP);
                }
                if (lAllSameRFPType)
                {
                    this.EnableRFPMenuSection(oMenu, nRFPType);
                }
                else
                {
                    oMenu.DisableItem(ID_IDM_ENABLERFP);
                    oMenu.DisableItem(ID_IDM_FIX_AREA_POS_HEIGHT);
                    oMenu.DisableItem(ID_IDM_RFP_NEGATIVE_VALUES);
                    oMenu.DisableItem(ID_IDM_RFP_WARNING);
                }
                // The RFP multi-selection case ends here. The surface-treatment branch below is an
                // else and would not run for this menu anyway.
                return;
            }
        }
        else if (IsInstanceOf(oMenu, "RoomSurfaceTreatmentCreationMenu"))
        {
            if (this.SelectedCount == 1)
            {
                if (!Empty(oSelRoom) && oSelRoom.RoomSurfaceTreatmentType > 1)
                {
                    oMenu.EnableItem(ID_IDM_SET_AS_REFERENCE_FINISH);
                }
                this.EnableFinishesMenuSelection(oMenu, oSelRoom.RoomSurfaceTreatmentType);
            }
            else if (this.SelectedCount > 1)
            {
                // Same scan as the RFP case, but for surface treatment types. Setting a reference
                // finish is always disabled for several rooms.
                bool lAllSameFinishType = true;
                bool lAtLeastOneHasFinishType = false;
                uint nI, nCount;
                __Array aRooms = GetSelectedRooms();
                nCount = ALen(aRooms);
                int nFinishType = ((Room)__Usual.ToObject(aRooms[0])).RoomSurfaceTreatmentType;
                for (nI = 1; nI <= nCount; nI++)
                {
                    Room oRoom = (Room)__Usual.ToObject(aRooms[(int)nI - 1]);
                    if (oRoom.RoomSurfaceTreatmentType > 0)
                    {
                        lAtLeastOneHasFinishType = true;
                    }
                    if (oRoom.RoomSurfaceTreatmentType != nFinishType)
                    {
                        lAllSameFinishType = false;
                    }
                    nFinishType = oRoom.RoomSurfaceTreatmentType;
                }
                oMenu.DisableItem(ID_IDM_SET_AS_REFERENCE_FINISH);
                if (lAtLeastOneHasFinishType)
                {
                    oMenu.EnableItem(ID_IDM_DELETE_FINISH);
                }
                else
                {
                    oMenu.DisableItem(ID_IDM_DELETE_FINISH);
                }
                if (lAllSameFinishType)
                {
                    this.EnableFinishesMenuSelection(oMenu, oSelRoom.RoomSurfaceTreatmentType);
                }
                else
                {
                    oMenu.DisableItem(ID_IDM_ENABLE_FINISH);
                    oMenu.DisableItem(ID_IDM_FIX_FINISH_AREA_POS_HEIGHT);
                    oMenu.DisableItem(ID_IDM_FINISH_NEGATIVE_VALUES);
                    oMenu.DisableItem(ID_IDM_FINISH_WARNING);
                }
            }
        }
    }

    /// <summary>
    /// Enables RFP actions by type. Every named type allows delete, and the others add fix-area,
    /// negative-values or warning actions. The final branch covers any other value, including
    /// not-created, and offers those three actions instead of delete.
    /// </summary>
    public virtual void EnableRFPMenuSection(_Menu oMenu, int nRFPType)
    {
        if (nRFPType == IRFPType.UNIQUE)
        {
            oMenu.EnableItem(ID_IDM_DELETE_RFP);
        }
        else if (nRFPType == IRFPType.FROM_STANDARD)
        {
            oMenu.EnableItem(ID_IDM_DELETE_RFP);
            oMenu.EnableItem(ID_IDM_FIX_AREA_POS_HEIGHT);
            oMenu.EnableItem(ID_IDM_RFP_WARNING);
        }
        else if (nRFPType == IRFPType.DERIVED)
        {
            oMenu.EnableItem(ID_IDM_DELETE_RFP);
            oMenu.EnableItem(ID_IDM_FIX_AREA_POS_HEIGHT);
            oMenu.EnableItem(ID_IDM_RFP_NEGATIVE_VALUES);
        }
        else if (nRFPType == IRFPType.FROM_CABINET)
        {
            oMenu.EnableItem(ID_IDM_DELETE_RFP);
            oMenu.EnableItem(ID_IDM_FIX_AREA_POS_HEIGHT);
        }
        else
        {
            oMenu.EnableItem(ID_IDM_FIX_AREA_POS_HEIGHT);
            oMenu.EnableItem(ID_IDM_RFP_NEGATIVE_VALUES);
            oMenu.EnableItem(ID_IDM_RFP_WARNING);
        }
    }

    /// <summary>
    /// The surface-treatment counterpart of `EnableRFPMenuSection`, keyed on the raw values 1 to 4.
    /// Any other value enables the enable action together with fix-area, negative-values and
    /// warning.
    /// </summary>
    public virtual void EnableFinishesMenuSelection(_Menu oMenu, int nFinishesType)
    {
        if (nFinishesType == 1)
        {
            oMenu.EnableItem(ID_IDM_DELETE_FINISH);
        }
        else if (nFinishesType == 2)
        {
            oMenu.EnableItem(ID_IDM_DELETE_FINISH);
            oMenu.EnableItem(ID_IDM_FIX_FINISH_AREA_POS_HEIGHT);
            oMenu.EnableItem(ID_IDM_FINISH_WARNING);
        }
        else if (nFinishesType == 3)
        {
            oMenu.EnableItem(ID_IDM_DELETE_FINISH);
            oMenu.EnableItem(ID_IDM_FIX_FINISH_AREA_POS_HEIGHT);
            oMenu.EnableItem(ID_IDM_FINISH_NEGATIVE_VALUES);
        }
        else if (nFinishesType == 4)
        {
            oMenu.EnableItem(ID_IDM_DELETE_FINISH);
            oMenu.EnableItem(ID_IDM_FIX_FINISH_AREA_POS_HEIGHT);
        }
        else
        {
            oMenu.EnableItem(ID_IDM_ENABLE_FINISH);
            oMenu.EnableItem(ID_IDM_FIX_FINISH_AREA_POS_HEIGHT);
            oMenu.EnableItem(ID_IDM_FINISH_NEGATIVE_VALUES);
            oMenu.EnableItem(ID_IDM_FINISH_WARNING);
        }
    }

    public virtual void _EnableDisableToolbarItems(params __Usual[] paramList)
    {
        if (!Empty(this.ToolBar))
        {
            // New is enabled for a room level with no children, or for any zone, and disabled
            // otherwise, including during an advanced search.
            if (IsInstanceOfUsual(new __Usual(oCurrentLevel), "RoomLevel") && ALen(oCurrentLevel.Children) == 0
                || IsInstanceOfUsual(new __Usual(oCurrentLevel), "Zone"))
            {
                Send(this.ToolBar, "EnableItem", ID_IDM_MENU_NEW);
            }
            else
            {
                Send(this.ToolBar, "DisableItem", ID_IDM_MENU_NEW);
            }
        }
    }

    /// <summary>
    /// Runs the query and builds one `Room` per row. In parallel it rebuilds `aExtraColData` so
    /// that entry n holds the extra column values for room n. It returns null for an empty query or
    /// a failed query, and `Items` is then set to that null in `Load`.
    /// </summary>
    public virtual __Array _GetRoomsFromQuery(string cQuery, __Array aParams)
    {
        SQLQuery oQuery;
        __Array aRooms = new __Array(new __Usual[0]);

        if (Empty(cQuery))
        {
            return null;
        }

        oQuery = new SQLQuery(cQuery, aParams, false);

        if (!oQuery.Success)
        {
            oQuery.Close();
            return null;
        }
        aExtraColData = new __Array(new __Usual[0]);
        while (!oQuery.EOF)
        {
            // The room is built from the current row of the open query, so the query has to stay
            // open until the loop has advanced past the last row.
            Room oRoom = new Room((int)oQuery.FieldGetByName("id"), oProject, oQuery, true);
            AAdd(aRooms, new __Usual(oRoom));

            __Array aExtraFieldsForRow = _FillExtraDataForRow(oQuery);
            AAdd(aExtraColData, aExtraFieldsForRow);
            oQuery.Skip(1);
        }

        oQuery.Close();
        return aRooms;
    }

    public override __Usual ButtonClick(params __Usual[] paramList)
    {
        __Usual oControlEvent = (paramList != null && paramList.Length >= 1) ? paramList[0] : __Usual._NIL;
        base.ButtonClick(oControlEvent);
        // Only the deleted-rooms checkbox is handled here. Its new state feeds `_BuildQuery`
        // through `RefreshListView`, which reloads the current level or search.
        if (IsInstanceOfUsual(IVarGet(__Usual.ToObject(oControlEvent), "Control"), "CheckBox") && IVarGet(__Usual.ToObject(oControlEvent), "Control") == new __Usual(oShowDeletedRoomsCB))
        {
            lShowDeletedRooms = oShowDeletedRoomsCB.Checked;
            RefreshListView();
        }

        return __Usual._NIL;
    }

    public virtual void CurrentRoomCoreChanged2(CurrentRoomCoreChanged o)
    {
        this.CurrentRoomCoreChanged();
    }

    public virtual void CurrentRoomCoreChanged()
    {
        this.UpdateSelectedItems();
    }

    /// <summary>
    /// Marked rooms take priority over rooms with a note, and both over the RFP-based index. A room
    /// with no mark, no note and RFP type 2 returns 3. Records that are not rooms get 0.
    /// </summary>
    public override int GetImageIndex(DBRecord oItem)
    {
        if (IsInstanceOf(oItem, "Room"))
        {
            Room oRoom = (Room)oItem;
            if (oRoom.IsMarked)
            {
                return 6;
            }
            if (!Empty(oRoom.Note))
            {
                return 9;
            }
            return oRoom.RFPType + 1;
        }
        return 0;
    }

    public override __Usual GetListItemDesc(params __Usual[] paramList)
    {
        __Usual oItem = (paramList != null && paramList.Length >= 1) ? paramList[0] : __Usual._NIL;
        __Usual cDefaultName = (paramList != null && paramList.Length >= 2) ? paramList[1] : __Usual._NIL;
        if (IsInstanceOf(__Usual.ToObject(oItem), "Room"))
        {
            Room oRoom = (Room)__Usual.ToObject(oItem);
            // Rooms get a row description carrying function number, RFP type, an equipment flag (1
            // when any list exists) and surface treatment type. Other items fall back to the base
            // description.
            return new __Usual(new RoomlistItemDesc(new __Usual(oRoom), oRoom.RoomFunctionNumber, oRoom.RFPType, oRoom.HasAnyEquipmentLists ? 1 : 0, oRoom.RoomSurfaceTreatmentType, 1));
        }
        return base.GetListItemDesc(oItem, cDefaultName);
    }

    public virtual Room GetSelectedRoom(params __Usual[] paramList)
    {
        DBRecord oDBRecord;
        oDBRecord = this.GetSelectedDBRecord();
        if (IsInstanceOfUsual(new __Usual(oDBRecord), "Room"))
        {
            return (Room)oDBRecord;
        }
        else
        {
            return null;
        }
    }

    public virtual __Array GetSelectedRooms(params __Usual[] paramList)
    {
        return _DoGetSelectedRooms(false);
    }

    /// <summary>
    /// Selects only the given item and scrolls it into view, with `lSuspendSelectionChanged` raised
    /// for the duration. An empty item just clears the selection and returns true. An item not
    /// found in the view returns false and leaves the selection unchanged.
    /// </summary>
    public virtual bool Highlight(DBItem oItem)
    {
        if (Empty(oItem))
        {
            lSuspendSelectionChanged = true;
            DeselectAll();
            lSuspendSelectionChanged = false;
            return true;
        }

        VO.ListViewItem oLVI = (VO.ListViewItem)__Usual.ToObject(oListView.Seek(new __Usual(oItem), 1));
        if (Empty(oLVI))
        {
            return false;
        }

        lSuspendSelectionChanged = true;
        DeselectAll();

        oLVI.Selected = true;
        oListView.SetItemAttributes(new __Usual(oLVI));
        oListView.EnsureVisible(oLVI.ItemIndex, false);

        lSuspendSelectionChanged = false;

        return true;
    }

    public override __Usual ListViewSelectionChanged(params __Usual[] paramList)
    {
        return __Usual._NIL;
    }

    /// <summary>
    /// Loads rooms for a `RoomLevel`, a `Zone` or a `SearchViewWindowResult` and remembers which
    /// one was loaded. Any other object empties the list and leaves both remembered values null.
    /// </summary>
    public virtual bool Load(DBRecord oObject, bool lForceReload)
    {
        LevelItem oLevel;
        SearchViewWindowResult oRes;
        string cQuery = "";
        oCurrentLevel = null;
        oCurrentoAdvancedSearch = null;
        if (IsInstanceOfUsual(new __Usual(oObject), "RoomLevel") || IsInstanceOfUsual(new __Usual(oObject), "SearchViewWindowResult") || IsInstanceOfUsual(new __Usual(oObject), "Zone"))
        {
            ShowExtraCols(true);
            __Array aParams = new __Array(new __Usual[0]);
            __Array aRooms = null;
            if (IsInstanceOfUsual(new __Usual(oObject), "SearchViewWindowResult"))
            {
                oRes = (SearchViewWindowResult)oObject;
                // A search result goes in as the advanced-search argument with no level. The level
                // branch passes no search result, so `_BuildQuery` picks its zone or level SQL.
                cQuery = _BuildQuery(null, null, oRes, aParams);
                aRooms = _GetRoomsFromQuery(cQuery, aParams);
                Items = aRooms;
                oCurrentoAdvancedSearch = oRes;
            }
            else
            {
                oLevel = (LevelItem)oObject;
                cQuery = _BuildQuery(oLevel, null, null, aParams);
                aRooms = _GetRoomsFromQuery(cQuery, aParams);
                Items = aRooms;
                oCurrentLevel = oLevel;
            }
        }
        else
        {
            ShowExtraCols(true);
            Items = new __Array(new __Usual[0]);
        }

        // Runs after the current level is updated, because the New button state depends on it.
        _EnableDisableToolbarItems();
        return true;
    }

    public override __Usual MenuInit(params __Usual[] paramList)
    {
        __Usual oMenuEvent = (paramList != null && paramList.Length >= 1) ? paramList[0] : __Usual._NIL;
        DynamicMenu oDDM;
        // `RoomMenu` is tested before `DynamicMenu`, so room menus are built by `_DoBuildMenu` and
        // other dynamic menus by their own `BuildMenu`. Enabling runs last for every menu so it
        // applies to the freshly appended items.
        if (IsInstanceOfUsual(IVarGet(__Usual.ToObject(oMenuEvent), "Menu"), "RoomMenu"))
        {
            oDDM = (DynamicMenu)__Usual.ToObject(IVarGet(__Usual.ToObject(oMenuEvent), "Menu"));
            oDDM.ClearMenu();
            _DoBuildMenu(oDDM);
        }
        else if (IsInstanceOfUsual(IVarGet(__Usual.ToObject(oMenuEvent), "Menu"), "DynamicMenu"))
        {
            oDDM = (DynamicMenu)__Usual.ToObject(IVarGet(__Usual.ToObject(oMenuEvent), "Menu"));
            oDDM.ClearMenu();
            oDDM.BuildMenu(null);
        }
        _EnableDisableMenu((_Menu)__Usual.ToObject(IVarGet(__Usual.ToObject(oMenuEvent), "Menu")));
        return __Usual._NIL;
    }

    public override unsafe __Usual MouseDrag(params __Usual[] paramList)
    {
        __Usual oMouseEvent = (paramList != null && paramList.Length >= 1) ? paramList[0] : __Usual._NIL;
        base.MouseDrag(oMouseEvent);
        void* hCursor;
        // Shows the standard Win32 "not allowed" cursor while dragging.
        hCursor = VOWin32APILibrary.Functions.SetCursor(VOWin32APILibrary.Functions.LoadCursor((void*)IntPtr.Zero, new __Psz(VOWin32APILibrary.Functions.IDC_NO)));
        return __Usual._NIL;
    }

    public virtual bool IsNumericKey(params __Usual[] paramList)
    {
        __Usual keyPressed = (paramList != null && paramList.Length >= 1) ? paramList[0] : __Usual._NIL;
        // Accepts key codes 49 through 58. `GetNumericKeyValue` subtracts 48, so those codes map
        // to 1 through 10.
        return keyPressed >= 49 && keyPressed <= 58;
    }

    public virtual int GetNumericKeyValue(params __Usual[] paramList)
    {
        __Usual keyPressed = (paramList != null && paramList.Length >= 1) ? paramList[0] : __Usual._NIL;
        return (int)(keyPressed - 48);
    }

    public virtual bool EquipmentListTypesAreReady(params __Usual[] paramList)
    {
        // True only when the project, its room preferences manager and at least one equipment list
        // type all exist.
        return !Empty(oProject) && !Empty(oProject.RoomPreferencesManager) && oProject.RoomPreferencesManager.EquipmentListTypes.Count > 0;
    }

    /// <summary>
    /// Re-runs the last `Load` for the remembered level or search so that current filters, such as
    /// the deleted-rooms setting, are applied. With neither remembered, the base refresh is used.
    /// </summary>
    public override void RefreshListView(params __Usual[] paramList)
    {
        if (Empty(oCurrentLevel) && Empty(oCurrentoAdvancedSearch))
        {
            base.RefreshListView();
            return;
        }
        DBRecord oObject;
        if (!Empty(oCurrentLevel))
        {
            oObject = oCurrentLevel;
        }
        else
        {
            oObject = oCurrentoAdvancedSearch;
        }
        this.Load(oObject, true);
    }

    /// <summary>
    /// Quick search. `*` becomes the SQL `%` wildcard and the text is wrapped in `%`, so "A*1"
    /// becomes "%A%1%". That pattern is bound to all seven `ILIKE` placeholders for a
    /// case-insensitive contains-match on names, numbers and descriptions.
    /// </summary>
    public virtual void Search(string cSearch)
    {
        SearchViewWindowResult oRes = new SearchViewWindowResult(0, oProject);
        string cOriginSearch = cSearch;
        cSearch = StrTran(cSearch, "*", "%");
        __Array aParams = ArrayCreate(7);
        AFill(aParams, "%" + cSearch + "%", 1, 7);
        oRes.AddWhereCondition("AND",
            "r.name ILIKE ? OR r.room_func_no ILIKE ? OR r.description ILIKE ? OR r.user_room_no  ILIKE ? OR r.arcitect_no ILIKE ? OR room_func_no ILIKE ? OR EXISTS (SELECT rd.room FROM room_description rd WHERE r.id = rd.room and rd.value ILIKE ?) ",
            aParams,
            Language.GetLang("LANG_QUICK_SEARCH"), Language.GetLang("LANG_CONTAINS"), cOriginSearch);
        // The quick search is loaded as an advanced-search result. It is therefore project-wide
        // and becomes the remembered search for refreshes.
        Load(oRes, true);
    }

    public virtual void SearchAdvanced(params __Usual[] paramList)
    {
        _SearchAdvanced(null);
    }

    /// <summary>
    /// With no result given, this opens the room search window and uses its result only when
    /// `Result` equals 1. If there is still no result, nothing is loaded and the current list
    /// stays.
    /// </summary>
    public virtual void _SearchAdvanced(SearchViewWindowResult oRes)
    {
        if (Empty(oRes))
        {
            RoomSearchViewWindow oWin = new RoomSearchViewWindow(new __Usual(this), new __Usual(oProject));
            oWin.Show(3);
            if (oWin.Result == 1)
            {
                oRes = oWin.SearchBuilderResult;
            }
        }
        if (!Empty(oRes))
        {
            Load(oRes, true);
        }
    }
}
