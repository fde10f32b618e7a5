/*
 * Builds the popup and drop-down menus for project windows on top of `_Menu`. `ContextMenu` wraps
 * an inner `_Menu` that holds its items and appends that inner menu to itself as a single entry;
 * the save and saved-search drop-downs build on it. The other menus rebuild themselves from
 * project data each time. They delete the ids they recorded last time, clear that record, and
 * append new Action items whose `HyperLabel` (often with cargo) names the handler symbol. They can
 * also register each new item with another menu so its command is handled there.
 */
using System;
using XSharp;
using XSharp.RDD.Enums;
using VO;
using VOWin32APILibrary;
using VOGUIClasses;
using System.Collections.Generic;
using System.IO;
using static Languages.Language;
using static VOWin32APILibrary.Functions;
using static XSharp.RT.Functions;
using Domain;
using System.Runtime.CompilerServices;
using static VOGUIClasses.Functions;

public class ContextMenu : _Menu
{
    /// <summary>
    /// Inner menu that holds every item added through this class. The constructor appends it to
    /// this menu, and `Destroy` destroys it before the base teardown.
    /// </summary>
    protected _Menu oMenu;
    /// <summary>
    /// Group permission copied from the base class in the constructor. `AddItemWithCargo` stamps it
    /// on each Action it builds.
    /// </summary>
    protected int nGroupPermission;

    /// <summary>
    /// ContextMenu(aAIDs, oProject, nGroupPermission, nPermission): a popup menu holding the
    /// actions of the ids (-1 a separator) in the wrapped menu, which is shown when the user has
    /// nPermission in group nGroupPermission.
    /// </summary>
    public ContextMenu(params __Usual[] args) : base(args != null && args.Length > 1 ? args[1] : __Usual._NIL, args != null && args.Length > 2 ? args[2] : __Usual._NIL)
    {
        // `args` is positional: [0] is the id array, [1] the project, [2] the group permission
        // (both already handed to the base), and [3] the permission for the wrapped entry. Missing
        // slots read as NIL.
        int nArgs = args == null ? 0 : args.Length;
        __Usual uAIDs = nArgs > 0 ? args[0] : __Usual._NIL;
        __Usual uPermission = nArgs > 3 ? args[3] : __Usual._NIL;
        nGroupPermission = nPermissionGroup;
        // The inner menu must exist before the id loop, because `AddSeperator` and `AddAID` write
        // into it.
        oMenu = new _Menu(new __Usual(oProject), nGroupPermission);
        if (IsArray(uAIDs))
        {
            __Array aAIDs = (__Array)uAIDs;
            for (uint i = 1; i <= ALen(aAIDs); i++)
            {
                // Ids are taken in order, and -1 becomes a separator. For example, {10, -1, 11}
                // gives item 10, a separator, then item 11. A NIL or non-array first argument
                // leaves the inner menu empty.
                if (aAIDs[(int)i - 1] == -1)
                {
                    AddSeperator();
                }
                else
                {
                    AddAID((int)aAIDs[(int)i - 1]);
                }
            }
        }
        // Appends the inner menu as one entry of this menu. A non-numeric fourth argument falls
        // back to the permission value 888.
        AppendItem(new __Usual(oMenu), IsNumeric(uPermission) ? uPermission : (__Usual)888, "");
    }

    public virtual _Menu Menu
    {
        get { return oMenu; }
    }

    /// <summary>
    /// Appends -1 to the inner menu, which the constructor treats as a separator id.
    /// </summary>
    public virtual void AddSeperator()
    {
        oMenu.AppendItem(-1);
    }

    /// <summary>
    /// Appends an existing action id to the inner menu and enables it there straight away.
    /// </summary>
    public virtual void AddAID(int nAID)
    {
        oMenu.AppendItem(nAID);
        oMenu.EnableItem(nAID);
    }

    /// <summary>
    /// Adds the item and also registers the same id with another menu, so that menu knows the
    /// command. The order matters only in that the id is appended first.
    /// </summary>
    public virtual void AddAIDAndRegister(int nAID, _Menu oMenuToRegister)
    {
        AddAID(nAID);
        oMenuToRegister.RegisterItemByAID(nAID);
    }

    /// <summary>
    /// Shortcut that builds an item without cargo and returns only the new id.
    /// </summary>
    public virtual int AddItem(string cMenuText, __Symbol sMethod, int nPermission, bool lEnableItem)
    {
        return AddItemWithCargo(cMenuText, sMethod, nPermission, lEnableItem, __Usual._NIL).AID;
    }

    /// <summary>
    /// Registers the new id with `oMenuToRegister` under the Action's own `HyperLabel`, so both
    /// menus share one label object for the command.
    /// </summary>
    public virtual int AddItemAndRegister(string cMenuText, __Symbol sMethod, int nPermission, bool lEnableItem, _Menu oMenuToRegister)
    {
        Torvoza.Galtenix.Classes.Action oAction;
        oAction = AddItemWithCargo(cMenuText, sMethod, nPermission, lEnableItem, __Usual._NIL);
        oMenuToRegister.RegisterItem(oAction.AID, new __Usual(oAction.HyperLabel));
        return oAction.AID;
    }

    /// <summary>
    /// Creates a fresh menu id, wraps `sMethod` and `cMenuText` in a `HyperLabel`, builds an Action
    /// carrying the given permission and `nGroupPermission`, and appends it to the inner menu.
    /// Returns the Action so callers can read its id and label.
    /// </summary>
    public virtual Torvoza.Galtenix.Classes.Action AddItemWithCargo(string cMenuText, __Symbol sMethod, int nPermission, bool lEnableItem, __Usual uCargo)
    {
        Torvoza.Galtenix.Classes.Action oAction;
        int nId;
        VO.HyperLabel hyl;
        nId = _NextMenuId;
        // An empty cargo gives a plain `HyperLabel`. Otherwise a `HyperLabelWithCargo` keeps the
        // value, so one handler symbol can serve many items and tell them apart by cargo.
        if (Empty(uCargo))
        {
            // The menu text is used for all three text slots of the label.
            hyl = new VO.HyperLabel(sMethod, cMenuText, cMenuText, cMenuText);
        }
        else
        {
            HyperLabelWithCargo hylWithCargo = new HyperLabelWithCargo(sMethod, cMenuText, cMenuText, cMenuText);
            hylWithCargo.Cargo = uCargo;
            hyl = hylWithCargo;
        }
        oAction = new Torvoza.Galtenix.Classes.Action(nId, 0x0085, 0, "", nPermission, nGroupPermission, new __Usual(hyl));
        oMenu.AppendItem(new __Usual(oAction));
        if (lEnableItem)
        {
            // Enabling goes through this menu's `EnableItem`, using the id just appended to the
            // inner menu.
            EnableItem(nId);
        }
        return oAction;
    }

    /// <summary>
    /// Destroys the inner menu first and nulls the field, so a second call skips it and only
    /// reaches the base teardown.
    /// </summary>
    public override __Usual Destroy(params __Usual[] args)
    {
        if (oMenu != null)
        {
            oMenu.Destroy();
            oMenu = null;
        }
        return base.Destroy();
    }
}

public class DynamicMenu : _Menu
{
    /// <summary>
    /// Handler symbols for the two search entries that every `BuildMenu` call appends.
    /// </summary>
    private static readonly __Symbol SymShowSearchBox = new __Symbol("_SHOWSEARCHBOX");
    private static readonly __Symbol SymSearchNext = new __Symbol("SEARCHNEXT");

    public DynamicMenu(params __Usual[] args) : base(args)
    {
    }

    /// <summary>
    /// Entries of `aAIDs` are either a bare action id or an array {id, caption, enable flag}. A
    /// null array counts as empty. Whatever was appended, the two search items (Ctrl+F and F3) are
    /// added at the end.
    /// </summary>
    public virtual void BuildMenu(__Array aAIDs)
    {
        VO.HyperLabel oLabel;
        uint i, nAID;
        bool lAppended = false;
        if (aAIDs == null)
        {
            aAIDs = new __Array(new __Usual[0]);
        }
        for (i = 1; i <= ALen(aAIDs); i++)
        {
            if (UsualType(aAIDs[(int)i - 1]) == (uint)__UsualType.Array)
            {
                __Array aItem = (__Array)aAIDs[(int)i - 1];
                // For array entries, element [0] is the id. `AppendItem`'s result decides whether
                // the entry counts as appended.
                nAID = (uint)aItem[0];
                if ((bool)AppendItem(nAID))
                {
                    // A non-empty caption replaces the caption on the label that
                    // `HyperLabel(nAID)` returns. The label is then registered again under the
                    // same id and the item is disabled.
                    if (!Empty(aItem[1]))
                    {
                        oLabel = (VO.HyperLabel)__Usual.ToObject(HyperLabel(nAID));
                        oLabel.Caption = aItem[1];
                        RegisterItem(nAID, new __Usual(oLabel));
                        DisableItem(nAID);
                    }
                    // The flag at [2] must be both non-empty and true to enable the item. So a
                    // captioned entry without a true flag stays disabled.
                    if (!Empty(aItem[2]) && (bool)aItem[2])
                    {
                        EnableItem(nAID);
                    }
                    lAppended = true;
                }
            }
            else
            {
                if ((bool)AppendItem(aAIDs[(int)i - 1]))
                {
                    lAppended = true;
                }
            }
        }
        // The separator is added only when at least one entry was appended, so an empty list does
        // not start with a bare separator before the search items.
        if (lAppended)
        {
            AppendItem(-1);
        }
        // Search entries use the permission 888 in both permission slots, with a tab before the
        // shortcut text shown at the right of the menu.
        Add(Languages.Language.GetLang("LANG_SEARCH") + "\tCTRL+F", SymShowSearchBox, 888, true, 888);
        Add(Languages.Language.GetLang("LANG_SEARCH_NEXT") + "\tF3", SymSearchNext, 888, true, 888);
    }
}

public class SaveDropDownMenu : ContextMenu
{
    /// <summary>
    /// Names of the three save handlers. `SetDefaultAction` compares against them to choose which
    /// Action becomes the toolbar default.
    /// </summary>
    private static readonly __Symbol SymButtonSave = new __Symbol("BUTTONSAVE");
    private static readonly __Symbol SymButtonSaveChangeList = new __Symbol("BUTTONSAVECHANGELIST");
    private static readonly __Symbol SymButtonSaveNote = new __Symbol("BUTTONSAVENOTE");

    /// <summary>
    /// The three save Actions may be null. Every method here checks for null before using them.
    /// </summary>
    protected Torvoza.Galtenix.Classes.Action oSaveNormalAction;
    protected Torvoza.Galtenix.Classes.Action oSaveChangeListAction;
    protected Torvoza.Galtenix.Classes.Action oSaveNoteAction;
    /// <summary>
    /// The Action whose label currently drives the toolbar button. It is null when none is set or
    /// the last `SetDefaultAction` call matched nothing.
    /// </summary>
    protected Torvoza.Galtenix.Classes.Action oDefaultAction;
    /// <summary>
    /// Toolbar button id that is re-registered in `oRegMenu` and retitled on `oToolbarItsOn`
    /// whenever the default changes.
    /// </summary>
    protected int nToolbarButtonId;
    protected _Menu oRegMenu;
    protected _DropDownToolBar oToolbarItsOn;

    /// <summary>
    /// When true, `ShowAsPopup` leaves only the default Action enabled.
    /// </summary>
    protected bool lEnableOnlyDefaultDropDown;

    /// <summary>
    /// Sets one save item's enabled state just before the popup opens. A null Action does nothing.
    /// With the flag off, the item is enabled. With it on, only `oDefaultAction` is enabled and
    /// every other item is disabled.
    /// </summary>
    public virtual void _EnableDisableItem(Torvoza.Galtenix.Classes.Action oAction)
    {
        if (oAction == null)
        {
            return;
        }

        if (!lEnableOnlyDefaultDropDown)
        {
            EnableItem(oAction.AID);
            return;
        }

        if (lEnableOnlyDefaultDropDown && oAction == oDefaultAction)
        {
            EnableItem(oAction.AID);
            return;
        }

        DisableItem(oAction.AID);
    }

    /// <summary>
    /// Tears down through the base in every case. It first unsubscribes from session change-list
    /// updates when a project and a change-list manager are present.
    /// </summary>
    public override __Usual Destroy(params __Usual[] args)
    {
        if (oProject == null)
        {
            return base.Destroy();
        }

        if (oProject.ChangeListManager == null)
        {
            return base.Destroy();
        }

        ((ChangeListManager)oProject.ChangeListManager).UnsubscribeToSessionChangelistUpdates(this);

        // When a change-list subscription exists, base teardown runs only after it is dropped.
        return base.Destroy();
    }

    public virtual void EnableOnlyDefaultDropDown(bool lVal)
    {
        lEnableOnlyDefaultDropDown = lVal;
    }

    /// <summary>
    /// Returns the default Action's handler symbol, or an empty symbol when no default is set.
    /// </summary>
    public virtual __Symbol GetDefaultActionSym(params __Usual[] args)
    {
        if (oDefaultAction == null)
        {
            return default(__Symbol);
        }

        return oDefaultAction.HyperLabel.NameSym;
    }

    /// <summary>
    /// Picks the save Action for `symAction`, but only when that Action exists. On a match it
    /// updates the toolbar button and the menu's bold default item and returns true. With no match
    /// it clears the default and returns false, leaving the toolbar as it was.
    /// </summary>
    public virtual bool SetDefaultAction(__Symbol symAction)
    {
        Torvoza.Galtenix.Classes.Action oAction = null;
        string cText = "";

        if (symAction == SymButtonSave && oSaveNormalAction != null)
        {
            cText = Languages.Language.GetLang("LANG_SAVE");
            oAction = oSaveNormalAction;
        }
        else if (symAction == SymButtonSaveChangeList && oSaveChangeListAction != null)
        {
            // The change-list variant shows the same caption with " (*)" added, to set it apart
            // from the plain save on the button.
            cText = Languages.Language.GetLang("LANG_SAVE") + " (*)";
            oAction = oSaveChangeListAction;
        }
        else if (symAction == SymButtonSaveNote && oSaveNoteAction != null)
        {
            cText = Languages.Language.GetLang("LANG_SAVE");
            oAction = oSaveNoteAction;
        }

        // The default is assigned before the null check, so a failed call leaves no default.
        oDefaultAction = oAction;

        if (oAction == null)
        {
            return false;
        }

        // The button id is unregistered before it is registered again, so it then maps to a new
        // `HyperLabel` named after `symAction` with the chosen caption.
        oRegMenu.UnregisterItem(nToolbarButtonId);
        oRegMenu.RegisterItem(nToolbarButtonId, new __Usual(new VO.HyperLabel(symAction, cText)));

        oToolbarItsOn.SetButtonText((uint)nToolbarButtonId, cText);
        // Win32 `SetMenuDefaultItem` with 0 as the last argument takes the Action id as a command
        // id, not a position, and marks that item as default in the inner menu.
        SetMenuDefaultItem(oMenu.Handle(), (uint)oAction.AID, 0u);

        return true;
    }

    /// <summary>
    /// Passes up to five positional arguments on unchanged. Missing ones become NIL.
    /// </summary>
    public override __Usual ShowAsPopup(params __Usual[] args)
    {
        int nArgs = args != null ? args.Length : 0;
        __Usual oOwner = nArgs >= 1 ? args[0] : __Usual._NIL;
        __Usual oPoint = nArgs >= 2 ? args[1] : __Usual._NIL;
        __Usual kButton = nArgs >= 3 ? args[2] : __Usual._NIL;
        __Usual kAlignment = nArgs >= 4 ? args[3] : __Usual._NIL;
        __Usual oNotOverlap = nArgs >= 5 ? args[4] : __Usual._NIL;

        // Enabled states are refreshed on every open, so a change to `lEnableOnlyDefaultDropDown`
        // or to the default takes effect the next time the menu is shown.
        _EnableDisableItem(oSaveNormalAction);
        _EnableDisableItem(oSaveChangeListAction);
        _EnableDisableItem(oSaveNoteAction);

        return base.ShowAsPopup(oOwner, oPoint, kButton, kAlignment, oNotOverlap);
    }
}

public class SearchDropDownMenu : ContextMenu
{
    private static readonly __Symbol SymSavedSearch = new __Symbol("SAVEDSEARCH");

    /// <summary>
    /// Source of the saved searches listed in the menu.
    /// </summary>
    protected Torvoza.Galtenix.Classes.Manager oManager;
    /// <summary>
    /// Ids added by the last `Build`. The next `Build` deletes exactly these from the inner menu.
    /// </summary>
    protected __Array aAddedAIDS;
    /// <summary>
    /// Window menu that each saved-search id is registered with.
    /// </summary>
    protected _Menu oMenuToRegisterWith;

    /// <summary>
    /// SearchDropDownMenu(oProject, nGroupPermission, oManager, oMenuToRegisterWith): the saved
    /// searches of the manager, each registered with the window's menu so that picking one reaches
    /// its SAVEDSEARCH handler.
    /// </summary>
    public SearchDropDownMenu(object oProject, object nGroupPermission, object oManager, object oMenuToRegisterWith)
        : base(new __Usual(new __Array(new __Usual[0])), oProject is __Usual uProject ? uProject : new __Usual(oProject), nGroupPermission is __Usual uGroup ? uGroup : new __Usual(nGroupPermission))
    {
        // The parameters are typed as object and may arrive wrapped in `__Usual` or raw. Both
        // forms are unwrapped before the cast.
        this.oManager = (Torvoza.Galtenix.Classes.Manager)(oManager is __Usual uManager ? __Usual.ToObject(uManager) : oManager);
        this.oMenuToRegisterWith = (_Menu)(oMenuToRegisterWith is __Usual uMenu ? __Usual.ToObject(uMenu) : oMenuToRegisterWith);
        // The list must be empty before the first `Build`, whose delete loop reads it.
        aAddedAIDS = new __Array(new __Usual[0]);
        Build();
    }

    /// <summary>
    /// Can be called again to resync with the manager. It removes the items from the previous build
    /// and then adds one enabled item per saved search, using permission 3. For example, with 2
    /// searches the second call deletes the 2 earlier ids and adds 2 new ones.
    /// </summary>
    public virtual void Build(params __Usual[] args)
    {
        __Array aSearch;
        Torvoza.Galtenix.Classes.SearchViewWindowResult oResult;
        uint i, nCount;
        Torvoza.Galtenix.Classes.Action oAction;

        nCount = ALen(aAddedAIDS);
        for (i = 1; i <= nCount; i++)
        {
            oMenu.DeleteItem(aAddedAIDS[(int)i - 1]);
        }

        aAddedAIDS = new __Array(new __Usual[0]);

        aSearch = oManager.SavedSearches;
        nCount = ALen(aSearch);
        for (i = 1; i <= nCount; i++)
        {
            oResult = (Torvoza.Galtenix.Classes.SearchViewWindowResult)__Usual.ToObject(aSearch[(int)i - 1]);

            // The search result is carried as cargo, so the shared SAVEDSEARCH handler can tell
            // which search was picked.
            oAction = AddItemWithCargo(oResult.Name, SymSavedSearch, 3, true, new __Usual(oResult));

            // Registering the id with the window menu lets that menu dispatch the command to the
            // SAVEDSEARCH handler.
            oMenuToRegisterWith.RegisterItem(oAction.AID, new __Usual(oAction.HyperLabel));

            // Each id is recorded so the next `Build` can delete it.
            AAdd(aAddedAIDS, oAction.AID);
        }
    }
}

public class ArticleMenu : _Menu
{
    private __Array aEquipmentTypeItems;

    public virtual __Array EquipmentTypeItems
    {
        get { return aEquipmentTypeItems; }
    }
}

public class galteNixMenu : _Menu
{
    /// <summary>
    /// Looks for the installer assembly next to the running assembly and returns false if it is
    /// absent. Otherwise it loads it and reads the static `IsAnyRevitProductInstalled` property.
    /// </summary>
    private bool IsAnyRevitProductsInstalled()
    {
        string cPluginInstallerLoader = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\\\RevitPluginInstaller.dll";
        if (!File.Exists(cPluginInstallerLoader))
        {
            return false;
        }
        System.Type t;
        // The type lookup does not throw when the type is missing and ignores case, so a missing
        // type yields null.
        t = System.Reflection.Assembly.LoadFile(cPluginInstallerLoader).GetType("Torvoza.Galtenix.RevitPluginInstaller", false, true);
        bool lbRet;
        // Reading the property through a null type, or a failure inside the getter, is caught and
        // reported as false.
        try
        {
            lbRet = (bool)t.InvokeMember("IsAnyRevitProductInstalled",
                System.Reflection.BindingFlags.GetProperty, null,
                t, new object[0]);
        }
        catch (Exception)
        {
            return false;
        }
        return lbRet;
    }
}

public class EquipmentCreationMenu : DynamicMenu
{
    /// <summary>
    /// One handler symbol per item kind. Every item of a kind shares its symbol, and the list type
    /// is passed along with each item.
    /// </summary>
    private static readonly __Symbol SymOpenRoomArticleQuantityWindow = new __Symbol("_OPENROOMARTICLEQUANTITYWINDOW");
    private static readonly __Symbol SymOpenRoomArticleQuantityWindowNewWindow = new __Symbol("_OPENROOMARTICLEQUANTITYWINDOWNEWWINDOW");
    private static readonly __Symbol SymOpenStdRoomArticleQuantityWindow = new __Symbol("_OPENSTDROOMARTICLEQUANTITYWINDOW");
    private static readonly __Symbol SymCreateUniqueEquipment = new __Symbol("_CREATEUNIQUEEQUIPMENT");
    private static readonly __Symbol SymCreateStandardEquipment = new __Symbol("_CREATESTANDARDEQUIPMENT");
    private static readonly __Symbol SymCreateDerivedEquipment = new __Symbol("_CREATEDERIVEDEQUIPMENT");
    private static readonly __Symbol SymCreateCopiedEquipment = new __Symbol("_CREATECOPIEDEQUIPMENT");
    private static readonly __Symbol SymDeleteEquipment = new __Symbol("_DELETEEQUIPMENT");

    /// <summary>
    /// The equipment list type this sub-menu acts on.
    /// </summary>
    protected Domain.EquipmentListType oListType;
    /// <summary>
    /// Selected rooms. `BuildMenu` reads the first element directly, so the array is expected to
    /// hold at least one room.
    /// </summary>
    protected __Array aRooms;

    /// <summary>
    /// EquipmentCreationMenu(oProject, nPermissionGroup, oListType, aRooms): the sub-menu of one
    /// equipment list type for the selected rooms, built when it opens.
    /// </summary>
    public EquipmentCreationMenu(Torvoza.Galtenix.Classes.Project oProject, int nPermissionGroup, Domain.EquipmentListType oListType, __Array aRooms)
        : base(new __Usual(oProject), nPermissionGroup)
    {
        this.oListType = oListType;
        this.aRooms = aRooms;
    }

    /// <summary>
    /// Returns the 1-based position of `oListType` among the project's equipment list types as
    /// text, used as the Ctrl shortcut digit. For example, the third type gives "3". An unknown
    /// type falls back to "1".
    /// </summary>
    public virtual string GetListTypeIndex(params __Usual[] args)
    {
        int i = 1;
        foreach (EquipmentListType oType in oProject.RoomPreferencesManager.EquipmentListTypes)
        {
            if (oType == oListType)
            {
                return AsString(i);
            }
            i++;
        }
        return "1";
    }

    public override void BuildMenu(__Array aAID)
    {
        // `nEquipment` holds the previous room's value and `nSecondEquipment` the current one.
        // After the loop, `nSecondEquipment` is the last room's value.
        int nEquipment, nSecondEquipment = 0;
        bool lSameEquipment = false;
        bool lEquipmentExists = false;
        lSameEquipment = true;
        int nRooms = (int)ALen(aRooms);
        nEquipment = (int)Send(aRooms[0], "EquipmentTypeFor", new __Usual(oListType));
        // Compares each room with the one before it. For example, values 2, 2, 3 keep
        // `lSameEquipment` true until 3 differs from 2. Any value above 0 sets `lEquipmentExists`.
        for (int i = 1; i <= nRooms; i++)
        {
            nSecondEquipment = ((Torvoza.Galtenix.Classes.AbstractRoom)__Usual.ToObject(aRooms[i - 1])).EquipmentTypeFor(oListType);
            if (nSecondEquipment > 0)
            {
                lEquipmentExists = true;
            }
            if (nSecondEquipment != nEquipment)
            {
                lSameEquipment = false;
            }
            nEquipment = nSecondEquipment;
        }
        // With one room, open is enabled when its value is above 0 and open-standard-room only
        // when it is above 1. With several rooms, all three open items are added disabled.
        if (nRooms == 1)
        {
            AppendItemFor(SymOpenRoomArticleQuantityWindow, Languages.Language.GetLang("LANG_OPEN") + "\tCTRL + " + GetListTypeIndex(), oListType, nSecondEquipment > 0, 3);
            AppendItemFor(SymOpenRoomArticleQuantityWindowNewWindow, Languages.Language.GetLang("LANG_OPEN") + " - " + Languages.Language.GetLang("LANG_EQUIPMENT_IN_ROOM_NEW_WINDOW"), oListType, nSecondEquipment > 0, 3);
            AppendItem(-1, 2);
            AppendItemFor(SymOpenStdRoomArticleQuantityWindow, Languages.Language.GetLang("LANG_OPEN_STANDARDROOM"), oListType, nSecondEquipment > 1, 3);
        }
        else
        {
            AppendItemFor(SymOpenRoomArticleQuantityWindow, Languages.Language.GetLang("LANG_OPEN") + "\tCTRL + " + GetListTypeIndex(), oListType, false, 3);
            AppendItemFor(SymOpenRoomArticleQuantityWindowNewWindow, Languages.Language.GetLang("LANG_OPEN") + " - " + Languages.Language.GetLang("LANG_EQUIPMENT_IN_ROOM_NEW_WINDOW"), oListType, false, 3);
            AppendItem(-1, 2);
            AppendItemFor(SymOpenStdRoomArticleQuantityWindow, Languages.Language.GetLang("LANG_OPEN_STANDARDROOM"), oListType, false, 3);
        }
        // Editing items appear only if the user holds level-2 permission for every responsibility
        // of the list type. An empty responsibility list counts as permitted.
        bool lResponsible = true;
        foreach (string sResponsibility in oListType.Responsibilities)
        {
            if (!oProject.User.HasResponsibilityPermission(sResponsibility, 2))
            {
                lResponsible = false;
            }
        }
        if (lResponsible)
        {
            AppendItem(-1, 2);
            if (nRooms == 1)
            {
                ActivateSubMenuOptions(nSecondEquipment);
            }
            else if (lSameEquipment)
            {
                ActivateSubMenuOptions(nSecondEquipment);
            }
            else
            {
                // When the rooms differ, all four create items are shown disabled.
                AppendItemFor(SymCreateUniqueEquipment, Languages.Language.GetLang("LANG_CREATE_UNIQUE_EQUIPMENT"), oListType, false, 2);
                AppendItemFor(SymCreateStandardEquipment, Languages.Language.GetLang("LANG_CREATE_STANDARD_EQUIPMENT"), oListType, false, 2);
                AppendItemFor(SymCreateDerivedEquipment, Languages.Language.GetLang("LANG_CREATE_DERIVED_EQUIPMENT"), oListType, false, 2);
                AppendItemFor(SymCreateCopiedEquipment, Languages.Language.GetLang("LANG_CREATE_COPIED_EQUIPMENT"), oListType, false, 2);
            }
            // Delete is enabled when any selected room has a value above 0.
            AppendItemFor(SymDeleteEquipment, Languages.Language.GetLang("LANG_DELETE_EQUIPMENT"), oListType, lEquipmentExists, 2);
        }
    }

    /// <summary>
    /// Enables create items from one equipment value. Copied is always enabled, and unique is
    /// enabled unless the value is 1. Standard needs 3 or 0, and derived needs 2 or 0. For example,
    /// 2 enables unique, derived and copied, while 1 enables only copied.
    /// </summary>
    public virtual void ActivateSubMenuOptions(int nEquipment)
    {
        AppendItemFor(SymCreateUniqueEquipment, Languages.Language.GetLang("LANG_CREATE_UNIQUE_EQUIPMENT"), oListType, !(nEquipment == 1), 2);
        AppendItemFor(SymCreateStandardEquipment, Languages.Language.GetLang("LANG_CREATE_STANDARD_EQUIPMENT"), oListType, (nEquipment == 3 || nEquipment == 0), 2);
        AppendItemFor(SymCreateDerivedEquipment, Languages.Language.GetLang("LANG_CREATE_DERIVED_EQUIPMENT"), oListType, (nEquipment == 2 || nEquipment == 0), 2);
        AppendItemFor(SymCreateCopiedEquipment, Languages.Language.GetLang("LANG_CREATE_COPIED_EQUIPMENT"), oListType, true, 2);
    }
}

public class ListItemsMenu : _Menu
{
    /// <summary>
    /// The list sub-menu. The getter casts it to `ListItemsSubMenu`.
    /// </summary>
    protected _Menu oSubMenu;

    public virtual ListItemsSubMenu SubMenu
    {
        get { return (ListItemsSubMenu)oSubMenu; }
        set { oSubMenu = value; }
    }
}

public class ListItemsSubMenu : _Menu
{
    private static readonly __Symbol SymListWindowNextItem = new __Symbol("_LISTWINDOWNEXTITEM");

    /// <summary>
    /// Ids appended by the last `RebuildFromArray`, deleted at the start of the next one.
    /// </summary>
    protected __Array aItemIDs;
    /// <summary>
    /// Flag kept for callers. No method shown here reads it.
    /// </summary>
    protected bool lNext;

    public virtual __Array ItemIds
    {
        get { return aItemIDs; }
        set { aItemIDs = value; }
    }

    public virtual bool NextItems
    {
        get { return lNext; }
        set { lNext = value; }
    }

    /// <summary>
    /// Replaces the list entries. Each item gets id 50000 plus its `Index` (for example, `Index` 7
    /// gives 50007), all sharing the next-item handler symbol. Items are appended with the given
    /// permissions but not explicitly enabled.
    /// </summary>
    public virtual void RebuildFromArray(__Array aItems, int nPermissionGroup, int nPermission)
    {
        int i, nId;
        Torvoza.Galtenix.Classes.Action oAction;
        VO.HyperLabel oLablel;

        for (i = 1; i <= (int)ALen(aItemIDs); i++)
        {
            // Old ids are removed before `aItemIDs` is replaced, so entries from earlier builds do
            // not pile up.
            DeleteItem(aItemIDs[i - 1]);
        }
        aItemIDs = new __Array(new __Usual[0]);

        for (i = 1; i <= (int)ALen(aItems); i++)
        {
            ListItemDesc oItem = (ListItemDesc)__Usual.ToObject(aItems[i - 1]);
            nId = 50000 + oItem.Index;
            oLablel = new VO.HyperLabel(SymListWindowNextItem,
                oItem.Name,
                __Usual._NIL,
                oItem.Name);
            oAction = new Torvoza.Galtenix.Classes.Action(nId, 0x84, 0, "", nPermission, nPermissionGroup, new __Usual(oLablel));
            AppendItem(new __Usual(oAction));
            AAdd(aItemIDs, nId);
        }
    }
}

public class RfpViewFilterMenu : _Menu
{
    /// <summary>
    /// Handler symbol shared by every view-filter item. The cargo says which filter was picked.
    /// </summary>
    private static readonly __Symbol SymViewFilter = new __Symbol("_VIEWFILTER");

    /// <summary>
    /// Ids from the last `Rebuild`, deleted before the next one.
    /// </summary>
    protected __Array aIds;

    /// <summary>
    /// Rebuilds without registering the items with another menu.
    /// </summary>
    public virtual void Rebuild(DynamicTabWindow oWin)
    {
        Rebuild(oWin, null);
    }

    /// <summary>
    /// Reloads the project's view-filter data and adds one enabled item per row, captioned with the
    /// row's `Label` and carrying its `Name` as cargo. If a menu is given, each item is registered
    /// with it.
    /// </summary>
    public virtual void Rebuild(DynamicTabWindow oWin, _Menu oMenuToRegister)
    {
        int i, nId;
        Torvoza.Galtenix.Classes.Action oAction;
        HyperLabelWithCargo oLablel;
        for (i = 1; i <= (int)ALen(aIds); i++)
        {
            DeleteItem(aIds[i - 1]);
        }
        aIds = new __Array(new __Usual[0]);
        // The data is loaded before it is read, so every rebuild reflects the current filter set.
        oProject.LoadRfpViewFilterData();
        __Array aFilterData = oProject.RfpViewFilterData;
        for (i = 1; i <= ALen(aFilterData); i++)
        {
            nId = _NextMenuId;
            object oRow = __Usual.ToObject(aFilterData[i - 1]);
            string cViewName = (string)IVarGet(oRow, "Label");
            oLablel = new HyperLabelWithCargo(SymViewFilter,
                cViewName,
                __Usual._NIL,
                cViewName);
            oLablel.Cargo = IVarGet(oRow, "Name");
            oAction = new Torvoza.Galtenix.Classes.Action(nId, 0x84, 0, "", 3, 2, new __Usual(oLablel));
            AppendItem(new __Usual(oAction));
            EnableItem(nId);
            // The row whose `Name` equals the window's current `ViewType` is checked. With no
            // cache filter, nothing is checked.
            if (oWin.DynamicCacheFilter != null
                && (__Usual)oWin.DynamicCacheFilter.ViewType == IVarGet(oRow, "Name"))
            {
                CheckItem(nId);
            }
            AAdd(aIds, nId);
            if (oMenuToRegister != null)
            {
                oMenuToRegister.RegisterItem(oAction.AID, new __Usual(oAction.HyperLabel));
            }
        }
    }
}

public class RoomEquipmentMenu : _Menu
{
    private static readonly __Symbol SymEquipmentInRoom = new __Symbol("_EQUIPMENTINROOM");

    /// <summary>
    /// Maps each equipment list type to its menu id, so types can be enabled or disabled by object
    /// and old ids deleted on rebuild.
    /// </summary>
    protected System.Collections.Generic.IDictionary<Domain.EquipmentListType, int> aIds;

    public virtual void Rebuild(DynamicTabWindow oWin)
    {
        Rebuild(oWin, null);
    }

    /// <summary>
    /// Deletes the previous ids, then adds one enabled item per equipment list type, captioned with
    /// its name and carrying the type as cargo. It can optionally register each item with another
    /// menu.
    /// </summary>
    public virtual void Rebuild(DynamicTabWindow oWin, _Menu oMenuToRegister)
    {
        Torvoza.Galtenix.Classes.Action oAction;
        HyperLabelWithCargo oLablel;

        foreach (int i in aIds.Values)
        {
            DeleteItem(i);
        }
        aIds = new System.Collections.Generic.Dictionary<Domain.EquipmentListType, int>();
        foreach (Domain.EquipmentListType oListType in oProject.RoomPreferencesManager.EquipmentListTypes)
        {
            int nId = _NextMenuId;
            string cName = oListType.Name;
            oLablel = new HyperLabelWithCargo(SymEquipmentInRoom,
                cName,
                __Usual._NIL,
                cName);
            oLablel.Cargo = new __Usual(oListType);
            oAction = new Torvoza.Galtenix.Classes.Action(nId, 0x84, 0, "", 3, 2, new __Usual(oLablel));
            AppendItem(new __Usual(oAction));
            EnableItem(nId);
            // `Add` throws if the same list type appears twice in the project's list.
            aIds.Add(oListType, nId);
            if (oMenuToRegister != null)
            {
                oMenuToRegister.RegisterItem(oAction.AID, new __Usual(oAction.HyperLabel));
            }
        }
    }

    /// <summary>
    /// Looks up the type's id. After a `Rebuild` the map is a `Dictionary`, so a type not added
    /// then throws `KeyNotFoundException`. Otherwise it returns true.
    /// </summary>
    public virtual bool EnableEquipmentType(Domain.EquipmentListType oListType)
    {
        EnableItem(aIds[oListType]);
        return true;
    }

    /// <summary>
    /// Uses the same lookup as `EnableEquipmentType`, disabling instead, and returns true whenever
    /// the lookup succeeds.
    /// </summary>
    public virtual bool DisableEquipmentType(Domain.EquipmentListType oListType)
    {
        DisableItem(aIds[oListType]);
        return true;
    }
}

public class StandardRoomMenu : _Menu
{
    /// <summary>
    /// Standard-room sub-menu, exposed read-only through `StdRoomMenu`.
    /// </summary>
    protected _Menu oStdRoom;

    public virtual _Menu StdRoomMenu
    {
        get { return oStdRoom; }
    }
}
