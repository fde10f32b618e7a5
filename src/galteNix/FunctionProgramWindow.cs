/*
 * Backs a function-programme editor: a flag window that loads a room level or the project-wide top
 * item, tree levels that wrap dynamic data caches, filters that decide which caches count, a note
 * tab for group elements, an import dialog starter and a menu of fields not yet added. Load picks
 * the header and field data manager from the item type and sets remove-button and read-only state
 * from the user's room rights around the base load. Tree levels keep a second list of children not
 * yet added, which FPAddItemDynMenu walks recursively into nested menus. The note page writes
 * edits back through its container level and tells its owner by symbol messages.
 */
using System;
using System.Collections.Generic;
using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using Domain.DynGui;
using Languages;
using Desktop.Common.Dialogs.Legacy;
using Torvoza.Galtenix.ProjectLibrary;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

public class FunctionProgramWindow : FlatFlagWindow
{
    /// <summary>
    /// Kept so removals reported by the base window reach the owning top window.
    /// </summary>
    protected FunctionProgramTopWindow oTopWindow;

    public FunctionProgramWindow(FunctionProgramTopWindow oOwner, Project oProject) : base(oOwner, oProject)
    {
        oTopWindow = oOwner;
    }

    /// <summary>
    /// Treats aFlagCaches and aSubWindows as parallel arrays: the 1-based position of the matching
    /// flag cache picks the sub window, e.g. a match at position 3 returns aSubWindows[2]. Gives
    /// null for an empty flag number, for no match, or when that position is past the end of
    /// aSubWindows.
    /// </summary>
    public virtual FlatFlagSubWindow _GetSubWinForFlag(string cFlagNo)
    {
        if (Empty(cFlagNo))
        {
            return null;
        }
        // Zero means not found, since positions start at 1.
        uint iRetIndex = 0;

        for (uint x = 1; x <= ALen(aFlagCaches); x++)
        {
            // The first flag cache whose number matches wins; every entry is cast to FlagCache.
            if (((FlagCache)__Usual.ToObject(aFlagCaches[(int)x - 1])).FlagNo == cFlagNo)
            {
                iRetIndex = x;
                break;
            }
        }
        if (iRetIndex == 0 || iRetIndex > ALen(aSubWindows))
        {
            DebugOutput("ERROR - unable find sub window for flag no ", cFlagNo);
            return null;
        }
        return (FlatFlagSubWindow)__Usual.ToObject(aSubWindows[(int)iRetIndex - 1]);
    }

    public virtual void DrawControls()
    {
        // Passes the inherited label width on to the base drawing method.
        base.DrawControls(nLabelWidth);
    }

    public override void GroupElementCacheRemoved(GroupElementCache oGEC)
    {
        // Removes nothing here; the top window gets the element with false as its second argument.
        this.oTopWindow.RemoveGroupElement(oGEC, false);
    }

    public override bool Load(DBItem oItem, bool lSavingFirst)
    {
        RoomLevel oRI;
        string cHeader = "";

        // A RoomLevel gives a header such as "FullNo - Name" and a room-level field data manager;
        // a RoomLevelTopItem gives its own name and a project field data manager. Any other item
        // aborts before the base load, so the window state stays as it was.
        if (oItem is RoomLevel)
        {
            oRI = (RoomLevel)oItem;
            cHeader = oRI.FullNo + " - " + oRI.Name;
            this.oFieldDataManager = new RoomLevelFieldDataManager(this.oProject);
        }
        else if (oItem is RoomLevelTopItem)
        {
            cHeader = oItem.Name;
            this.oFieldDataManager = new ProjectFieldDataManager(this.oProject);
        }
        else
        {
            DebugOutput("ERROR: Unknown item in load - aborting load");
            return false;
        }
        // Rights above 2 hide the remove button; this is set before base.Load runs, while the
        // read-only switch below waits until the base load has succeeded.
        if ((int)this.oProject.User.RoomRights > 2)
        {
            this.oProperties.lDrawRemoveButton = false;
        }
        else
        {
            this.oProperties.lDrawRemoveButton = true;
        }
        if (!base.Load(oItem, lSavingFirst))
        {
            return false;
        }
        if ((int)this.oProject.User.RoomRights > 2)
        {
            this.SetReadOnly(true);
        }
        // The caption is the translated label, a colon, then the header built above.
        this.Caption = Language.GetLang("LANG_FUNCTION_PROGRAM") + ": " + cHeader;
        return true;
    }

    public virtual void LoadWithFilter(DBItem oItem, bool lSavingFirst, SimpleDynCacheFilter oFilter)
    {
        // The filter is stored before Load so that the load sees it; the result of Load is
        // dropped.
        this.oDynamicCacheFilter = oFilter;
        this.Load(oItem, lSavingFirst);
    }

    /// <summary>
    /// Returns false for a null element, when no sub window matches the element's flag, or when
    /// that sub window refuses the removal; on success the window is resized and moved from that
    /// sub window's position.
    /// </summary>
    public virtual bool RemoveGroupElement(GroupElementCache oGEC)
    {
        if (oGEC == null)
        {
            return false;
        }

        FlatFlagSubWindow oFFSW = this._GetSubWinForFlag(oGEC.Group.Flag.FlagNo);
        if (oFFSW != null && oFFSW.__RemoveGroupElementCache(oGEC))
        {
            this.ResizeAndMove(oFFSW.Position);
            return true;
        }
        return false;
    }
}

/// <summary>
/// Tree node for one group element: images and the note come from the room level item it was built
/// with.
/// </summary>
public class GroupElementCacheContainerLevel : GUICacheContainerLevel
{
    protected FunctionProgramElementNote oNote;
    protected AbstractRoomLevel oRoomLevelItem;
    /// <summary>
    /// Set from outside; drives StateImageIndex.
    /// </summary>
    protected bool lHasImages = false;

    public GroupElementCacheContainerLevel(GroupElementCache oGEC, AbstractRoomLevel oRoomLevelItem, Project oProject) : base(oGEC, oGEC.Name, oProject)
    {
        this.oRoomLevelItem = oRoomLevelItem;
    }

    public virtual GroupElementCache GroupElementCache
    {
        get { return (GroupElementCache)this.oGUICache; }
    }

    public virtual bool HasImages
    {
        get { return this.lHasImages; }
        set { lHasImages = value; }
    }

    public override __Array Images
    {
        // Fetched from the room level item on every read, not cached.
        get { return this.oRoomLevelItem.GetImagesForGroupElement(this.GroupElementCache); }
    }

    public override DBItemPicture NewImageObject
    {
        get
        {
            DBItemPictureWithGUICacheElement oPicture;
            // The cast assumes the room level item hands out DBItemPictureWithGUICacheElement; the
            // new picture is then tagged with this group element.
            oPicture = (DBItemPictureWithGUICacheElement)oRoomLevelItem.NewImageObject;
            oPicture.GroupElementCache = this.GroupElementCache;
            return oPicture;
        }
    }

    public virtual FunctionProgramElementNote Note
    {
        get
        {
            // Created on first read and kept, so later reads and Save use the same note object.
            if (this.oNote == null)
            {
                this.oNote = this.oRoomLevelItem.NewFunctionProgramElementNote(this.GroupElementCache);
            }
            return this.oNote;
        }
        set { this.oNote = value; }
    }

    public virtual AbstractRoomLevel RoomLevelItem
    {
        set { this.oRoomLevelItem = value; }
    }

    public override int StateImageIndex
    {
        get
        {
            // State icon 1 when images are flagged, else 0.
            if (this.lHasImages)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }

    public override int TreeImageIndex
    {
        get
        {
            // Reads the field, not the Note property, so choosing an icon never creates a note:
            // icon 4 for a note with text, 3 for an empty or never-loaded note.
            if (this.oNote != null && !Empty(this.oNote.Note))
            {
                return 4;
            }
            return 3;
        }
    }

    public override bool Save()
    {
        // Nothing to save counts as success; the note is saved only when it exists and reports a
        // change, and its result is returned.
        bool lRet = true;
        if (this.oNote != null && this.oNote.HasChanged)
        {
            lRet = this.oNote.Save();
        }
        return lRet;
    }
}

/// <summary>
/// Wraps a dynamic data cache as a tree level with id 0 and keeps children not yet added apart from
/// the normal children.
/// </summary>
public class GUICacheContainerLevel : LevelItem
{
    protected DynDataCache oGUICache;
    protected __Array aNotAddedChildren;

    public GUICacheContainerLevel(DynDataCache oGUICache, string cName, Project oProject) : base(0, cName, oProject)
    {
        this.oGUICache = oGUICache;
        // Starts as an empty array so ALen and AAdd work before anything is added.
        aNotAddedChildren = new __Array(new __Usual[0]);
    }

    public virtual SimpleDynCacheFilter CacheFilter
    {
        get
        {
            // A level without a cache, such as the top level, has no filter; otherwise the filter
            // holds just this cache.
            if (this.oGUICache == null)
            {
                return null;
            }
            SimpleDynCacheFilter oFilter = new SimpleDynCacheFilter(this.oProject);
            oFilter.Add(this.oGUICache);
            return oFilter;
        }
    }

    public virtual __Array ChildrenNotAdded
    {
        get { return aNotAddedChildren; }
    }

    public virtual DynDataCache GUICache
    {
        get { return oGUICache; }
    }

    public override string Label
    {
        get
        {
            // An empty name is shown as a single space so the label is never empty.
            if (Empty(cName))
            {
                return " ";
            }
            return cName;
        }
    }

    public override int TreeImageIndex
    {
        get { return 2; }
    }

    public virtual LevelItem AppendChildNotAdded(LevelItem oItem)
    {
        // The parent is set even though the child only sits in the not-added list.
        AAdd(aNotAddedChildren, oItem);
        oItem.Parent = this;
        return oItem;
    }

    public virtual bool RemoveChildNotAdded(LevelItem oItem)
    {
        // AScan is 1-based with 0 for not found; ADel shifts the rest left and leaves a spare slot
        // at the end, which ASize trims. Only the first match goes, and the child keeps its
        // Parent.
        uint n = AScan(aNotAddedChildren, oItem);
        if (n > 0)
        {
            ADel(aNotAddedChildren, n);
            ASize(aNotAddedChildren, ALen(aNotAddedChildren) - 1);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Override Load method, as nothing to be loaded
    /// </summary>
    /// <param name="oQuery"></param>
    public override bool Load(SQLQuery oQuery)
    {
        // Callers get false, i.e. no load happened.
        return false;
    }

    /// <summary>
    /// Override Save method because nothing to save
    /// </summary>
    public override bool Save()
    {
        // Callers get false, i.e. no save happened.
        return false;
    }
}

/// <summary>
/// Root of the tree: no cache, so CacheFilter is null, and the label comes from the language table.
/// </summary>
public class GUICacheContainerTopLevel : GUICacheContainerLevel
{
    public GUICacheContainerTopLevel(Project oProject) : base(null, "", oProject)
    {
    }

    public override string Label
    {
        get { return Language.GetLang("LANG_FUNCTION_PROGRAM"); }
    }
}

public class OnlyWithDataFilter : DynamicCacheFilter
{
    protected FieldDataManager oFieldDataManager;

    public OnlyWithDataFilter(Project oProject) : base(oProject, "")
    {
    }

    /// <summary>
    /// Caches other than group elements always pass; a group element passes only when the field
    /// data manager reports data for it.
    /// </summary>
    public override bool Include(DynDataCache oWC)
    {
        if (!(oWC is GroupElementCache))
        {
            return true;
        }
        GroupElementCache oGEC = (GroupElementCache)oWC;
        return this.oFieldDataManager.ContainsDataOfGroupElement(oGEC);
    }
}

/// <summary>
/// Filled by explicit Add calls rather than by BuildCacheFilter, which does nothing here; flags go
/// into the inherited aFlags.
/// </summary>
public class SimpleDynCacheFilter : DynamicCacheFilter
{
    protected __Array aGroups;
    protected __Array aElements;

    public SimpleDynCacheFilter(Project oProject) : base(oProject, "")
    {
    }

    protected override void BuildCacheFilter()
    {
        return;
    }

    public virtual bool Add(DynDataCache oWC)
    {
        // Each list is created on first use; caches of other types are not stored and give false.
        if (oWC is FlagCache)
        {
            if (aFlags == null)
            {
                aFlags = new __Array();
            }
            AAdd(aFlags, oWC);
        }
        else if (oWC is GroupCache)
        {
            if (aGroups == null)
            {
                aGroups = new __Array();
            }
            AAdd(aGroups, oWC);
        }
        else if (oWC is GroupElementCache)
        {
            if (aElements == null)
            {
                aElements = new __Array();
            }
            AAdd(aElements, oWC);
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Walks up from the given cache (field, group element, group, flag) and includes it when any
    /// level on that path was added. A field whose flag was added passes even if neither its group
    /// nor its group element was.
    /// </summary>
    public override bool Include(DynDataCache oWC)
    {
        if (!(oWC is FieldCache) &&
            !(oWC is GroupElementCache) &&
            !(oWC is GroupCache) &&
            !(oWC is FlagCache))
        {
            // Only these four cache types are handled; anything else is logged and excluded.
            DebugOutput("ERROR: Windowcache object is not fieldcache - not including object", new __Usual(oWC));
            return false;
        }

        FlagCache oFlagCache = null;
        GroupElementCache oGroupElementCache;
        GroupCache oGroupCache = null;
        oGroupElementCache = null;

        if (oWC is FieldCache)
        {
            oGroupElementCache = ((FieldCache)oWC).GroupElement;
            oGroupCache = oGroupElementCache.Group;
            oFlagCache = oGroupCache.Flag;
        }
        else if (oWC is GroupElementCache)
        {
            oGroupElementCache = (GroupElementCache)oWC;
            oGroupCache = oGroupElementCache.Group;
            oFlagCache = oGroupCache.Flag;
        }
        else if (oWC is GroupCache)
        {
            oGroupCache = (GroupCache)oWC;
            oFlagCache = oGroupCache.Flag;
        }
        else if (oWC is FlagCache)
        {
            oFlagCache = (FlagCache)oWC;
        }
        if ((oFlagCache != null && AScan(aFlags, oFlagCache) > 0) ||
            (oGroupCache != null && AScan(aGroups, oGroupCache) > 0) ||
            (oGroupElementCache != null && AScan(aElements, oGroupElementCache) > 0))
        {
            return true;
        }
        return false;
    }

    public override bool SetItem(DBItem oDBItem)
    {
        // No per-item filtering: every item is accepted.
        return true;
    }
}

public class YellowNoteTabPage : TabDialogPage
{
    protected Project oProject;
    protected GUIElementMultiLine oNoteGE;
    protected GroupElementCacheContainerLevel oGroupElementCacheLevel;

    /// <summary>
    /// Starts the page at 500 by 50, builds a multiline note element as wide as the canvas minus
    /// 10, draws it at x 5 and the canvas height, then resizes the page to the drawn bounding box.
    /// LoadFromItem needs this to have run first.
    /// </summary>
    public override void DrawControls(params __Usual[] uParm1)
    {
        DynamicGUIDrawer oDrawer;
        // Multiline edit zum eingeben der Noteninformationen
        DrawerProperties oDrawerProperties = new DrawerProperties();
        oDrawerProperties.BorderLabel = string.Format("{0}  ({1})", Language.GetLang("LANG_NOTE"), Language.GetLang("LANG_PRESS_F2_FOR_EXPAND_EDITING"));
        oDrawerProperties.DrawGroupLabelAsHeading = true;
        oDrawerProperties.BorderLabelBackground = new Brush(new Color(7));
        this.Size = new Dimension(500, 50);
        // linken und rechten abstand zum rand 10
        int width;
        width = (int)(IVarGet(__Usual.ToObject(this.CanvasArea), "Width") - 10);
        oNoteGE = new GUIElementMultiLine(new __Array(new __Usual[] { width, 6 }), 2);

        oNoteGE.OwnerAlignment = 1152;
        // Start Zeichnung
        oDrawer = new DynamicGUIDrawer(oDrawerProperties);
        oDrawer.Add("", oNoteGE);
        BoundingBox oBounding;
        oBounding = oDrawer.Draw(this, new Point(5, IVarGet(__Usual.ToObject(this.CanvasArea), "Height")));
        // Resizing des Dialogs auf Gewünschte Größe
        this.Background = new Brush(new Color(7));
        this.Size = new Dimension(oBounding.Width, oBounding.Height);

        oNoteGE.Control.Background = new Brush(new Color(246, 250, 183));
    }

    // wird bei jeder änderung aufgerufen und benachrichtigt den Owner (FLAGWINDOW) das die note sich geändert hat
    // Aktualisierung der Treeviewicons
    public override __Usual EditChange(params __Usual[] uParm1)
    {
        // Sent on every edit so the owner can refresh tree icons; the return value is NIL.
        Send(this.Owner, new __Symbol("NOTIFY"), new __Symbol("EDITED"));

        return __Usual._NIL;
    }

    /// <summary>
    /// Fails if DrawControls has not built the note element yet. Reading Note may create a new note
    /// through the room level item.
    /// </summary>
    public virtual bool LoadFromItem(GroupElementCacheContainerLevel oGroupElementCacheLevel)
    {
        if (this.oNoteGE == null)
        {
            DebugOutput("ERROR - note element is not created");
            return false;
        }
        this.oGroupElementCacheLevel = oGroupElementCacheLevel;
        this.oNoteGE.Value = this.oGroupElementCacheLevel.Note.Note;
        return true;
    }

    /// <summary>
    /// Needs LoadFromItem first, since it uses the stored level. The level's Save writes the note
    /// only if it changed; the owner is told to update that level's tree item only after a
    /// successful save.
    /// </summary>
    public override bool Save(params __Usual[] uParm1)
    {
        // nur speichern das Zeugs
        oGroupElementCacheLevel.Note.Note = (string)oNoteGE.Value;
        if (!oGroupElementCacheLevel.Save())
        {
            return false;
        }

        Send(this.Owner, new __Symbol("NOTIFY"), new __Symbol("UPDATETREELEVELITEM"), oGroupElementCacheLevel);

        return true;
    }
}

/// <summary>
/// Start must run before the dialog is built, because BuildWindow reads the project stored there.
/// </summary>
public class RoomDocumentImporterDialogStarter
{
    protected Project oProject;

    public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
    {
        RoomDocumentImporterDialog oDialog;
        oDialog = new RoomDocumentImporterDialog(oParentPointer, this.oProject);
        return oDialog;
    }

    public virtual void Start(Project oProject)
    {
        this.oProject = oProject;

        // With no level names defined, the user is informed and no dialog opens.
        if (Empty(IVarGet(oProject.RoomManager, "LevelNames")))
        {
            InformationBox(Language.GetLang("LANG_NO_LEVELS_DEFINED"), Language.GetLang("LANG_NO_LEVELS_DEFINED_TEXT"), null);
            return;
        }

        // BuildWindow is passed as the callback that creates the dialog; its parameter list is not
        // used.
        VulcanDialogService.ShowDialog(this.BuildWindow);
    }
}
// Moved here from RuleRunWindow.cs: the add-field menu of the function-programme field tree (FPFieldTreeSelectorWin).
public partial class FPAddItemDynMenu : DynamicMenu
{
	/// <summary>
	/// Set through the write-only BuildAddMenuForItem before BuildMenu runs.
	/// </summary>
	protected GUICacheContainerLevel oParentLI;
	protected _Menu oMenuToRegisterWith;

	public FPAddItemDynMenu(Project oProject, int nPermissionGroup, _Menu oMenuToRegisterWith = null) : base(oProject, nPermissionGroup)
	{
		this.oMenuToRegisterWith = oMenuToRegisterWith;
	}

	public virtual GUICacheContainerLevel BuildAddMenuForItem
	{
		set
		{
			oParentLI = value;
		}
	}

	/// <summary>
	/// Each pending child with no pending children of its own becomes a menu item; one that has
	/// some becomes a nested menu built the same way. For example, children A (none pending) and B
	/// (pending C) give item A and submenu B holding item C.
	/// </summary>
	public override void BuildMenu(__Array aAIDs)
	{
		if (Empty(oParentLI))
		{
			return;
		}

		uint i;
		GUICacheContainerLevel oLI;
		var n = ALen(oParentLI.ChildrenNotAdded);

		if (n == 0)
		{
			return;
		}

		for (i = 1; i <= n; i++)
		{
			// Each pending child is assumed to be a GUICacheContainerLevel.
			oLI = (GUICacheContainerLevel)oParentLI.ChildrenNotAdded[(int)i - 1];

			if (ALen(oLI.ChildrenNotAdded) == 0)
			{
				// The same id is used to append, enable and register the item.
				var nNewMenuId = _NextMenuId;

				var oHyperLabel = new HyperLabelWithCargo(f._addfield, oLI.Label, oLI.Label, oLI.Label);
				// The level rides along as cargo so the handler knows which level was chosen.
				oHyperLabel.Cargo = oLI;


				var oAction = new Torvoza.Galtenix.Classes.Action(nNewMenuId, 133, 0, "", 3, 2, oHyperLabel);

				this.AppendItem(oAction);
				this.EnableItem(nNewMenuId);

				if (!Empty(oMenuToRegisterWith))
				{
					oMenuToRegisterWith.RegisterItem(nNewMenuId, oHyperLabel);
				}
			}
			else
			{
				// The submenu shares the registration menu, so items at every depth register with
				// it.
				var oSubMenu = new FPAddItemDynMenu(oProject, 2, oMenuToRegisterWith);

				oSubMenu.BuildAddMenuForItem = oLI;
				this.AppendItem(oSubMenu, 3, oLI.Label);
				this.EnableSubMenu(oLI.Label, true);
			}
		}
	}
}
