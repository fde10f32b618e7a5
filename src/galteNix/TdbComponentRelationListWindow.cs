/*
 * Shows the relations of a selected system or component as tab pages. A shared base window lists
 * connections in From, Role and To columns, asks the user for a role from the tdb_relation_role
 * table, and enables or disables menu items. The component and system subclasses load their item's
 * relations, create connections from dropped or chosen items, pick row icons, and jump to the
 * system at the other end. Load must set oItem before _AddRelations, DropObjects, GetImageIndex or
 * GoTo can act on it. The window starts read-only, so SetReadOnly(false) must be called before any
 * relation can be added. A room list and the common tab-list base class follow.
 */
using galteNix;
using Functions = XSharp.RT.Functions;
using System.Drawing;
using System.Linq;
using XSharp;
using XSharp.RDD;
using VO;
using System.Runtime.CompilerServices;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Library_XSharp;
using Languages;
using static XSharp.RT.Functions;

/// <summary>
/// Relation tab for a component. It shows the relations of the component's system ahead of the
/// component's own relations, and creates component-to-component or component-to-system
/// connections.
/// </summary>
public class TdbComponentRelationListWindow : TdbRelationListWindow
{
    public TdbComponentRelationListWindow(TdbTabWindow oOwner, Project oProject, TdbViewWindow oTdbViewWindow) : base(oOwner, oProject, oTdbViewWindow)
    {
    }

    /// <summary>
    /// Creates one connection for each item in aItems, all sharing the one role from
    /// _GetConnectionRole. It returns early while read-only or when aItems is empty, so the role
    /// dialog is not shown in those cases. A connection is added to the list only if Save succeeds.
    /// </summary>
    public virtual void _AddRelations(__Array aItems)
    {
        uint nCnt, i;
        TdbConnection oConnection = default;
        string cRole = "";
        if (lIsReadOnly || ALen(aItems) == 0u)
        {
            return;
        }

        // The role is asked for once, before the loop, so every connection made in this call gets
        // the same role.
        cRole = _GetConnectionRole();
        if (Empty(cRole))
        {
            // avbrutt eller gikk galt
            return;
        }

        nCnt = ALen(aItems);
        for (i = 1u; i <= nCnt; i = i + 1u)
        {
            // oItem is the component set by Load; while none is loaded, no item in the loop gets a
            // connection.
            if (!Empty(oItem))
            {
                if (IsInstanceOfUsual(aItems[(int)i - 1], "TdbComponent"))
                {
                    TdbComponent oGaltenixObject = (TdbComponent)__Usual.ToObject(aItems[(int)i - 1]);
                    // An item with the same ID would connect the component to itself. The user is
                    // told, only that item is skipped, and the loop goes on with the rest.
                    if (oGaltenixObject.ID == oItem.ID)
                    {
                        Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_UNABLE_TO_CREATE_CONNECTION_TO_SELF"), this);
                        continue;
                    }
                    // The chosen component is the first constructor argument and the loaded
                    // component the second.
                    oConnection = new TdbComponentConnection(oGaltenixObject, oItem, cRole, oProject);
                }
                else if (IsInstanceOfUsual(aItems[(int)i - 1], "TdbSystem"))
                {
                    // A system item is passed as the raw array element, not as a cast object.
                    oConnection = new TdbComponentSystemConnection(aItems[(int)i - 1], oItem, cRole, oProject);
                }
                else
                {
                    Library_XSharp.Functions.DebugOutput("ERROR: unkown item to create relation for");
                }
                if (oConnection.Save())
                {
                    Add(oConnection);
                }
            }
        }
    }

    /// <summary>
    /// Refuses the whole delete as soon as any selected record is a system connection, showing one
    /// message. Otherwise the base class's rights check decides.
    /// </summary>
    public override void Delete(params __Usual[] args)
    {
        __Array aSelectedItems = GetSelectedDBRecords();

        for (uint i = 1u; i <= ALen(aSelectedItems); i++)
        {
            if (IsInstanceOfUsual(aSelectedItems[(int)i - 1], "TdbSystemConnection"))
            {
                Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_UNABLE_TO_DELETE_SYSTEM_RELATION_FROM_COMPONENT"), this);
                return;
            }
        }

        base.Delete();
    }

    /// <summary>
    /// Each dropped system is collected together with its components and offered as preset items in
    /// the chooser dialog. Only the confirmed selection reaches _AddRelations. Items that are not
    /// systems are ignored, and nothing is collected while no component is loaded.
    /// </summary>
    public override void DropObjects(__Array aItems)
    {
        if (lIsReadOnly)
        {
            return;
        }

        uint i, nCount;
        TdbSystem oTdbSystem;
        __Array aComponents = new __Array(new __Usual[] { });
        TdbChooseSystemAndComponentDialog oDlg;

        nCount = ALen(aItems);
        for (i = 1u; i <= nCount; i = i + 1u)
        {
            if (IsInstanceOfUsual(aItems[(int)i - 1], "TdbSystem") && !Empty(oItem))
            {
                oTdbSystem = (TdbSystem)__Usual.ToObject(aItems[(int)i - 1]);
                Library_XSharp.Functions.AAppend(aComponents, Library_XSharp.Functions.ArrayMerge(new __Array(new __Usual[] { oTdbSystem }), oTdbSystem.Components));
            }
        }

        // If no system was dropped, the chooser dialog is never opened.
        if (!Empty(aComponents))
        {
            oDlg = new TdbChooseSystemAndComponentDialog(this, oProject);
            oDlg.DefaultItems = aComponents;
            oDlg.Show(3);
            // A Result of 1 is treated as acceptance in every dialog check in this file; any other
            // result discards the selection.
            if (oDlg.Result == 1)
            {
                aComponents = oDlg.SelectedItems;
                _AddRelations(aComponents);
            }
        }
    }

    /// <summary>
    /// Icon 1 marks a connection whose Relating end is this component or its system; every other
    /// connection gets icon 2. Example: for component K in system S, a row with Relating S gets 1,
    /// and a row with Relating another component gets 2.
    /// </summary>
    public override int GetImageIndex(DBRecord oItem)
    {
        TdbConnection oConnection = (TdbConnection)oItem;
        TdbComponent oGaltenixObject = (TdbComponent)this.oItem;
        if (oConnection.Relating == oGaltenixObject || oConnection.Relating == oGaltenixObject.System)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }

    /// <summary>
    /// Finds the system at the other end of the selected connection and selects it in the view
    /// window. For a component-to-component connection, the target is the other component's system.
    /// If no system is found, nothing happens; a message appears only when the view window fails to
    /// select the system.
    /// </summary>
    public override void GoTo(params __Usual[] args)
    {
        DBRecord oTreeSystems = GetSelectedDBRecord();
        TdbSystem oSystem = default;
        TdbComponent oGaltenixObject;
        TdbConnection oConnection = default;

        if (IsInstanceOfUsual(oTreeSystems, "TdbConnection"))
        {
            oConnection = (TdbConnection)oTreeSystems;
        }

        // For a system connection, the target is whichever end is not the component's own system.
        if (IsInstanceOfUsual(oTreeSystems, "TdbSystemConnection"))
        {
            oGaltenixObject = (TdbComponent)oItem;
            if (oConnection.Related == oGaltenixObject.System)
            {
                oSystem = (TdbSystem)oConnection.Relating;
            }
            else
            {
                oSystem = (TdbSystem)oConnection.Related;
            }
        }
        else if (IsInstanceOfUsual(oTreeSystems, "TdbComponentSystemConnection"))
        {
            // In a component-system connection, the Related end is taken as the target system.
            oSystem = (TdbSystem)oConnection.Related;
        }
        else if (IsInstanceOfUsual(oTreeSystems, "TdbComponentConnection"))
        {
            // The loaded component is compared with Related to decide which end is the other
            // component.
            if (oConnection.Related == oItem)
            {
                oGaltenixObject = (TdbComponent)oConnection.Relating;
            }
            else
            {
                oGaltenixObject = (TdbComponent)oConnection.Related;
            }
            oSystem = (TdbSystem)oGaltenixObject.System;
        }

        if (!Empty(oSystem) && !oTdbViewWindow.SelectLevelItem(oSystem))
        {
            Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_UNABLE_TO_FIND_ELEMENT"), Language.GetLang("LANG_UNABLE_TO_GO_TO_SYSTEM"), this);
        }
    }

    /// <summary>
    /// Returns at once when the same component is already loaded and no reload is forced. Otherwise
    /// aItems becomes the system's relations, each labelled LANG_FROM_SYSTEM, followed by the
    /// component's own relations.
    /// </summary>
    public override bool Load(DBRecord oItem, bool lForceReload)
    {
        TdbComponent oComponent = (TdbComponent)oItem;
        if (!Empty(this.oItem) && this.oItem == oComponent && !lForceReload)
        {
            return true;
        }

        // An empty item clears the list, but this.oItem keeps the previously loaded component.
        if (Empty(oItem))
        {
            aItems = new __Array(new __Usual[] { });
        }
        else
        {
            this.oItem = oComponent;
            __Array etRelations = ((TdbSystem)oComponent.System).Relations;
            for (uint e = 1u; e <= ALen(etRelations); e++)
            {
                ((TdbConnection)__Usual.ToObject(etRelations[(int)e - 1])).Status = Language.GetLang("LANG_FROM_SYSTEM");
            }
            // The component's relations are appended after the system's, so the inherited rows
            // come first.
            Library_XSharp.Functions.AAppend(etRelations, oComponent.Relations);
            aItems = etRelations;
        }

        RefreshListView();
        return true;
    }

    /// <summary>
    /// Opens the system-and-component chooser with no preset items and passes the accepted
    /// selection to _AddRelations.
    /// </summary>
    public override void NewRelation(params __Usual[] args)
    {
        TdbChooseSystemAndComponentDialog oDlg = new TdbChooseSystemAndComponentDialog(this, oProject);
        oDlg.Show(3);
        if (oDlg.Result == 1)
        {
            __Array eComponents = oDlg.SelectedItems;
            _AddRelations(eComponents);
        }
    }
}

public class TdbRelationListWindow : DbItemTabListWindow
{
    /// <summary>
    /// These menu IDs are enabled or disabled by MenuInit according to the selection and the
    /// read-only flag.
    /// </summary>
    private const int MEN_EDITDELETE = 1233;
    private const int MEN_DBOPENSELECTED = 1248;
    private const int MEN_DBOPENALL = 1249;

    /// <summary>
    /// GoTo selects the target system in this view window.
    /// </summary>
    protected TdbViewWindow oTdbViewWindow;
    /// <summary>
    /// Starts true. While it is set, _AddRelations does nothing and the open-all menu item stays
    /// disabled; SetReadOnly changes it.
    /// </summary>
    protected bool lIsReadOnly;

    /// <summary>
    /// TdbRelationListWindow(oOwner, oProject, oTdbViewWindow): a page of a TDB tab window listing the
    /// item's relations (relating item, role, related item); GoTo selects the other end in the
    /// Midafen window. It starts read-only, as its tab window does.
    /// </summary>
    public TdbRelationListWindow(TdbTabWindow oOwner, Project oProject, TdbViewWindow oTdbViewWindow) : base(oOwner, oProject)
    {
        this.oTdbViewWindow = oTdbViewWindow;
        this.lIsReadOnly = true;
        this.ListViewColumFields = new __Array(new __Usual[] { new __Array(new __Usual[] { 2, "Relating", "Label" }), "Role", new __Array(new __Usual[] { 2, "Related", "Label" }) });
        this.ListViewColumNames = new __Array(new __Usual[] { Language.GetLang("LANG_FROM"), Language.GetLang("LANG_ROLE"), Language.GetLang("LANG_TO") });
        // Fields, names and widths line up by position, one entry per column: 35, 20 and 35 for
        // From, Role and To.
        this.ListViewColumWidth = new __Array(new __Usual[] { 35, 20, 35 });
        BuildListView();
    }

    public virtual bool IsReadOnly
    {
        get
        {
            return lIsReadOnly;
        }
    }

    /// <summary>
    /// Loads the existing roles, then reopens a combo-box dialog until the user picks a listed role
    /// or confirms a new one. A new role is inserted into tdb_relation_role before it is returned.
    /// Returns "" on a failed query or a cancelled dialog.
    /// </summary>
    public virtual string _GetConnectionRole(params __Usual[] args)
    {
        SQLQuery oQuery;
        __Array aRelations = new __Array(new __Usual[] { });
        DynamicGUIDrawer oDrawer;
        DynamicGUIDialog oDlg;
        int nType;
        bool lContinue;
        string cOut = "";

        // If the read fails, the method returns "" and every caller stops without creating
        // connections.
        oQuery = new SQLQuery("SELECT role FROM tdb_relation_role", null, false);
        if (!oQuery.Success)
        {
            oQuery.Close();
            return "";
        }

        while (!oQuery.EOF)
        {
            // Roles are trimmed, so the AScan check below compares against trimmed text.
            AAdd(aRelations, XSharp.Core.Functions.AllTrim(Library_XSharp.Functions.FromDBToString(oQuery.FieldGet(1))));
            oQuery.Skip(1);
        }
        oQuery.Close();

        lContinue = true;

        while (lContinue)
        {
            oDrawer = new DynamicGUIDrawer();
            // Users with Write rights get combo type 6 and all others get 4. The drawer and dialog
            // are rebuilt on each pass of the loop.
            if (oProject.User.TdbRights == Domain.PermissionLevel.Write)
            {
                nType = 6;
            }
            else
            {
                nType = 4;
            }
            oDrawer.Add(Language.GetLang("LANG_ROLE"), new GUIElementComboBox(aRelations, nType));
            oDlg = new DynamicGUIDialog(this, 1, Language.GetLang("LANG_NEW") + " " + Language.GetLang("LANG_CONNECTION"), oDrawer);
            oDlg.Show(3);

            if (oDlg.Result == 1)
            {
                cOut = (string)oDlg.Values[0];
                // An empty choice shows a message and the dialog opens again.
                if (Empty(cOut))
                {
                    Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_CHOOSE_VALUE"), Language.GetLang("LANG_MUST_CHOOSE_ROLE"), this);
                    continue;
                }
                else if (AScan(aRelations, cOut) == 0u)
                {
                    // Answering No leaves lContinue true, so the dialog returns. For example,
                    // typing a role that is not in the list and declining the prompt reopens the
                    // choice.
                    if (Library_XSharp.Functions.YesNoBox(Language.GetLang("LANG_NEW_ROLE") + ": " + cOut + "?", Language.GetLang("LANG_INSERT_NEW_ROLE"), this))
                    {
                        // The placeholder binds cOut as a parameter rather than splicing it into
                        // the SQL text.
                        oQuery = new SQLQuery("INSERT INTO tdb_relation_role(role) VALUES (?)", new __Array(new __Usual[] { cOut }), false);
                        if (!oQuery.Success)
                        {
                            oQuery.Close();
                            return "";
                        }
                        oQuery.Close();
                        lContinue = false;
                    }
                }
                else
                {
                    lContinue = false;
                }
            }
            else
            {
                return "";
            }
        }

        return cOut;
    }

    public override void Delete(params __Usual[] args)
    {
        // Deletes only when the user's TdbRights value is at or below Read in the enum order;
        // otherwise the call silently does nothing.
        if ((int)oProject.User.TdbRights <= (int)Domain.PermissionLevel.Read)
        {
            base.Delete();
        }
    }

    /// <summary>
    /// Base placeholder that only logs; the component and system tabs override it.
    /// </summary>
    public virtual void DropObjects(__Array aItems)
    {
        Library_XSharp.Functions.DebugOutput("ERROR: Must be overwritten");
    }

    public virtual void GoTo(params __Usual[] args)
    {
        Library_XSharp.Functions.DebugOutput("ERROR: Must be overwritten");
    }

    /// <summary>
    /// A double-click jumps to the other end of the selected relation through GoTo.
    /// </summary>
    public override __Usual ListViewMouseButtonDoubleClick(params __Usual[] args)
    {
        GoTo();
        return __Usual._NIL;
    }

    /// <summary>
    /// Takes the menu from the Menu property of the first argument and returns if there is none.
    /// Delete needs at least one selected row, open-selected needs exactly one, and open-all is
    /// enabled only when the window is not read-only.
    /// </summary>
    public override __Usual MenuInit(params __Usual[] args)
    {
        VO.Menu oMenu = (VO.Menu)__Usual.ToObject(IVarGet(__Usual.ToObject((args != null && args.Length >= 1) ? args[0] : __Usual._NIL), "Menu"));
        if (Empty(oMenu))
        {
            return __Usual._NIL;
        }
        if (oListView.SelectedCount >= 1)
        {
            oMenu.EnableItem(MEN_EDITDELETE);
        }
        else
        {
            oMenu.DisableItem(MEN_EDITDELETE);
        }
        if (oListView.SelectedCount == 1)
        {
            oMenu.EnableItem(MEN_DBOPENSELECTED);
        }
        else
        {
            oMenu.DisableItem(MEN_DBOPENSELECTED);
        }
        if (IsReadOnly)
        {
            oMenu.DisableItem(MEN_DBOPENALL);
        }
        else
        {
            oMenu.EnableItem(MEN_DBOPENALL);
        }
        return __Usual._NIL;
    }

    public virtual void NewRelation(params __Usual[] args)
    {
        Library_XSharp.Functions.DebugOutput("WARNING: Must be overwritten");
    }

    /// <summary>
    /// Only stores the flag; the list is not refreshed.
    /// </summary>
    public virtual void SetReadOnly(bool lValue)
    {
        lIsReadOnly = lValue;
    }
}

/// <summary>
/// Relation tab for a system. It lists only the system's own relations and creates system-to-system
/// connections.
/// </summary>
public class TdbSystemRelationListWindow : TdbRelationListWindow
{
    public TdbSystemRelationListWindow(TdbTabWindow oOwner, Project oProject, TdbViewWindow oTdbViewWindow) : base(oOwner, oProject, oTdbViewWindow)
    {
    }

    /// <summary>
    /// Only TdbSystem items that differ from the loaded system get a connection, all with the same
    /// role. Nothing happens while read-only, when aItems is empty, or when the role dialog is
    /// cancelled.
    /// </summary>
    public virtual void _AddRelations(__Array aItems)
    {
        uint nCnt, i;
        TdbSystemConnection oConnection = default;
        string cRole = "";
        if (lIsReadOnly || ALen(aItems) == 0u)
        {
            return;
        }
        cRole = _GetConnectionRole();
        if (Empty(cRole))
        {
            // avbrutt eller gikk galt
            return;
        }
        nCnt = ALen(aItems);
        i = 1u;
        for (; i <= nCnt; i = i + 1u)
        {
            // The inexact comparison with the loaded system means dropping a system onto itself is
            // skipped without a message.
            if (IsInstanceOfUsual(aItems[(int)i - 1], "TdbSystem") && __Usual.__InexactNotEquals(aItems[(int)i - 1], oItem) && !Empty(oItem))
            {
                oConnection = new TdbSystemConnection(new __Usual[] { aItems[(int)i - 1], oItem, cRole, oProject});
                if (oConnection.Save())
                {
                    Add(oConnection);
                }
            }
        }
    }

    /// <summary>
    /// Keeps only the dropped systems and passes them straight on with no chooser dialog. The
    /// read-only check is left to _AddRelations.
    /// </summary>
    public override void DropObjects(__Array aItems)
    {
        __Array aSystems = new __Array(new __Usual[] { });
        {
            uint nCount, i;
            nCount = ALen(aItems);
            i = 1u;
            for (; i <= nCount; i = i + 1u)
            {
                if (IsInstanceOfUsual(aItems[(int)i - 1], "TdbSystem") && !Empty(oItem))
                {
                    AAdd(aSystems, aItems[(int)i - 1]);
                }
            }
        }
        _AddRelations(aSystems);
    }
    /// <summary>
    /// Icon 1 marks connections where this system is the Relating end; all others get icon 2.
    /// </summary>
    public override int GetImageIndex(DBRecord oItem)
    {
        if (((TdbConnection)oItem).Relating == this.oItem)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }
    /// <summary>
    /// Only a selected system connection leads anywhere: the target is whichever end is not the
    /// loaded system. Any other selection selects nothing.
    /// </summary>
    public override void GoTo(params __Usual[] args)
    {
        DBRecord oTreeSystems = this.GetSelectedDBRecord();
        TdbSystem oSystem = default;
        TdbConnection oConnection;
        if (IsInstanceOfUsual(oTreeSystems, "TdbSystemConnection"))
        {
            oConnection = (TdbConnection)oTreeSystems;
            if (oConnection.Related == oItem)
            {
                oSystem = (TdbSystem)oConnection.Relating;
            }
            else
            {
                oSystem = (TdbSystem)oConnection.Related;
            }
        }
        if (!Empty(oSystem) && !oTdbViewWindow.SelectLevelItem(oSystem))
        {
            Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_UNABLE_TO_FIND_ELEMENT"), Language.GetLang("LANG_UNABLE_TO_GO_TO_SYSTEM"), this);
        }
    }
    /// <summary>
    /// Same reload rule as the component tab, but aItems holds only the system's own relations.
    /// </summary>
    public override bool Load(DBRecord oItem, bool lForceReload)
    {
        TdbSystem oSystem = (TdbSystem)oItem;
        if (!Empty(this.oItem) && this.oItem == oSystem && !lForceReload)
        {
            return true;
        }
        if (Empty(oItem))
        {
            aItems = new __Array(new __Usual[] { });
        }
        else
        {
            this.oItem = oSystem;
            aItems = oSystem.Relations;
        }
        RefreshListView();
        return true;
    }

    public override void NewRelation(params __Usual[] args)
    {
        // A system-only chooser, so _AddRelations receives systems alone.
        TdbChooseSystemDialog oDlg = new TdbChooseSystemDialog(new __Usual[] { this, oProject});
        oDlg.Show(3);
        if (oDlg.Result == 1)
        {
            __Array aSystems = oDlg.SelectedItems;
            _AddRelations(aSystems);
        }
    }
}

/// <summary>
/// Lists the systems and components found in one room, fetched through the project's TdbManager.
/// </summary>
public class TdbRoomListWindow : NextPrevDBRecordListWindow
{
    protected VO.Font ptrFontBold;

    /// <summary>
    /// Every list item is accepted.
    /// </summary>
    public override bool CheckListItemDesc(ListItemDesc oLID)
    {
        return true;
    }

    /// <summary>
    /// Accepts either a Room or a numeric room ID, which is turned into a Room first. Any other
    /// input loads nothing, but the toolbar is still refreshed and the method still returns true.
    /// </summary>
    public override bool FillDataSavingFirst(__Usual xin)
    {
        if (IsInstanceOfUsual(xin, "Room"))
        {
            this.Load((Room)__Usual.ToObject(xin));
        }
        else if (IsNumeric(xin))
        {
            this.Load(new Room((int)xin, this.oProject));
        }
        this.oContainer.DisableEnableToolBarItems();
        return true;
    }

    public virtual void Load(Room oRoom)
    {
        TdbManager oTdbManager = (TdbManager)oProject.TdbManager;

        // Replaces the whole item list with the manager's result for the room.
        this.Items = oTdbManager.GetSystemAndComponentsForRoom(oRoom);
    }

    /// <summary>
    /// Has no body, so this list keeps no read-only state.
    /// </summary>
    public virtual void SetReadOnly(bool lValue)
    {
    }
}

/// <summary>
/// Base for tab lists bound to one database item, which is held in oItem.
/// </summary>
public class DbItemTabListWindow : DBRecordListWindow
{
    protected DBItem oItem;

    public DbItemTabListWindow()
    {
    }

    public DbItemTabListWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
    }

    /// <summary>
    /// The default Load loads nothing and returns false; the relation tabs override it.
    /// </summary>
    public virtual bool Load(DBRecord oItem, bool lForceReload)
    {
        return false;
    }
}
