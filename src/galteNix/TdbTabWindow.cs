/*
 * Base tab window for the detail views. It adds save and log buttons, keeps one read-only state
 * that it passes to every tab page, and adds dynamic flag tabs from the project's window cache.
 * Load sets the read-only state and the fixed icon from the item's Editable value before the base
 * load, then writes the heading through LoadHeading, which subclasses override. MouseDrag sets the
 * cursor while items are dragged over relation pages. Notify refreshes the heading after a save
 * and passes events up to the owner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Domain.DynGui;
using Torvoza.Galtenix.Classes;
using System.Runtime.CompilerServices;
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Enums;
using XSharp.RT;
using VO;

public class TdbTabWindow : DbItemTabWindow{
    /// <summary>
    /// Starts true in the constructor to match the disabled save button; SetReadOnly compares
    /// against it and skips values that have not changed.
    /// </summary>
    protected bool lIsReadOnly;
    protected PushButton oLogButton;
    protected PushButton oSaveButton;
    protected TdbViewWindow oTdbViewWindow;
    public TdbTabWindow() {
    }
    /// <summary>
    /// TdbTabWindow(oOwner, oProject): a detail tab window of the Midafen window with its save
    /// (SaveAll) and log (ShowFullLog) buttons beside the heading; it starts read-only and empty.
    /// </summary>
    public TdbTabWindow(TdbViewWindow oOwner, Project oProject) : base(oOwner, oProject) {
        this.oTdbViewWindow = oOwner;
        int nWidth = (int)Functions.IVarGet(__Usual.ToObject(this.CanvasArea), "Width");
        int nHeight = (int)Functions.IVarGet(__Usual.ToObject(this.CanvasArea), "Height");
        // Both buttons sit 27 above the bottom of the canvas and are placed from the right edge:
        // on a 600 wide canvas, save starts at 430 and log at 515.
        oSaveButton = new PushButton(this, -1, new Point(nWidth - 170, nHeight - 27), new Dimension(80, 22), Languages.Language.GetLang("LANG_SAVE"));
        oSaveButton.HyperLabel = new HyperLabel(new __Symbol("SaveAll"), Languages.Language.GetLang("LANG_SAVE"));
        oLogButton = new PushButton(this, -1, new Point(nWidth - 85, nHeight - 27), new Dimension(80, 22), Languages.Language.GetLang("LANG_LOG"));
        oLogButton.HyperLabel = new HyperLabel(new __Symbol("ShowFullLog"), Languages.Language.GetLang("LANG_LOG"));
        oSaveButton.Disable();
        oLogButton.Disable();
        lIsReadOnly = true;
    }
    public virtual void AppendDynamicTabs(string cPlacement, int nPermission) {
        TdbExtraDynamicFlagWindow oTdbExtraDynFlagWin;
        FlagCache oFlag;
        __Symbol oSym;
        bool lReadOnlyTdbTab;
        WindowCache oWindowCache;
        IList<FlagCache> aFlags;
        int i, l;
        int cPosition;
        oWindowCache = oProject.MidafenWindowCache;
        // Without a window cache, no dynamic tabs are added.
        if (Functions.Empty(oWindowCache)) {
            return;
        }
        aFlags = oWindowCache.GetFlagsWithPlacement(cPlacement);
        // A rights number above nPermission makes the tabs read-only: with nPermission 2, rights 3
        // gives read-only, while rights of 2 or lower give editable tabs.
        lReadOnlyTdbTab = ((int)oProject.User.TdbRights > nPermission);
        l = aFlags.Count-1;
        for (i = 0; i <= l; i++) {
            oFlag = aFlags[i];
            if (!Functions.Empty(oFlag)) {
                oTdbExtraDynFlagWin = new TdbExtraDynamicFlagWindow(this,oProject,oFlag);
                oTdbExtraDynFlagWin.Size = new Dimension(600,570);
                oTdbExtraDynFlagWin.SetReadOnly(lReadOnlyTdbTab);
                // The tab symbol comes from the flag number; for example, flag 7 gives DynTab_7.
                oSym = Functions.String2Symbol("DynTab_"+oFlag.FlagNo);
                cPosition = oFlag.Position;
                // A position of 0 appends the tab at the end; any other value inserts it at that
                // position.
                if (Functions.Empty(cPosition)) {
                    this.oTabControl.AppendTab(oSym,oFlag.Name,oTdbExtraDynFlagWin,0);
                } else {
                    this.oTabControl.InsertTab(cPosition,oSym,oFlag.Name,oTdbExtraDynFlagWin,0);
                }
            }
        }
    }
    public override bool Load(params __Usual[] args) {
        __Usual oItem = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        __Usual lForceReload = args != null && args.Length >= 2 ? args[1] : __Usual._NIL;
        // An empty item leaves the window read-only with the log button disabled.
        if (Functions.Empty(oItem)) {
            this.SetReadOnly(true);
            oFixedIcon.Hide();
            oLogButton.Disable();
        } else {
            oLogButton.Enable();
            // The item's Editable value decides both the read-only state and whether the fixed
            // icon is shown.
            if ((bool)Functions.IVarGet(__Usual.ToObject(oItem),"Editable")) {
                this.SetReadOnly(false);
                oFixedIcon.Hide();
            } else {
                this.SetReadOnly(true);
                oFixedIcon.Show();
            }
        }
        // If the base load fails, the window is made read-only and the heading is left as it was.
        if (base.Load(oItem,lForceReload)) {
            this.LoadHeading((DBItem)__Usual.ToObject(oItem));
        } else {
            this.SetReadOnly(true);
            return false;
        }
        return true;
    }
    public virtual void LoadHeading(DBItem oItem) {
        Library_XSharp.Functions.DebugOutput("WARNING: should be implemented");
    }
    public override unsafe __Usual MouseDrag(params __Usual[] args) {
        __Usual oMouseEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        __Usual aObjects = args != null && args.Length >= 2 ? args[1] : __Usual._NIL;
        base.MouseDrag(oMouseEvent);
        // verify target page
        object oPage = __Usual.ToObject(oTabControl.CurrentPage);
        // Only a relation page that is not read-only and receives nothing but TdbSystem objects
        // gets the arrow cursor; an empty list also gets the arrow, since the loop finds nothing
        // to reject.
        if (oPage is TdbSystemRelationListWindow || oPage is TdbComponentRelationListWindow) {
            // Both page types are treated as TdbRelationListWindow here.
            if (((TdbRelationListWindow)oPage).IsReadOnly) {
                VOWin32APILibrary.Functions.SetCursor(VOWin32APILibrary.Functions.LoadCursor(null, new __Psz(VOWin32APILibrary.Functions.IDC_NO)));
                return __Usual._NIL;
            }
            __Array aList = (__Array)__Usual.ToObject(aObjects);
            for (uint i = 1, l = Functions.ALen(aList); i <= l; i++) {
                if (!(__Usual.ToObject(aList[(int)i - 1]) is TdbSystem)) {
                    VOWin32APILibrary.Functions.SetCursor(VOWin32APILibrary.Functions.LoadCursor(null, new __Psz(VOWin32APILibrary.Functions.IDC_NO)));
                    return __Usual._NIL;
                }
            }
            VOWin32APILibrary.Functions.SetCursor(VOWin32APILibrary.Functions.LoadCursor(null, new __Psz(VOWin32APILibrary.Functions.IDC_ARROW)));
            return __Usual._NIL;
        }
        // error
        VOWin32APILibrary.Functions.SetCursor(VOWin32APILibrary.Functions.LoadCursor(null, new __Psz(VOWin32APILibrary.Functions.IDC_NO)));
        return __Usual._NIL;
    }
    public virtual __Usual Notify(params __Usual[] args) {
        __Usual sEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        __Usual uExtra = args != null && args.Length >= 2 ? args[1] : __Usual._NIL;
        // After a save, the heading is rebuilt from the item so that changed values appear.
        if ((__Symbol)sEvent == new __Symbol("SAVE")) {
            this.LoadHeading(this.oItem);
        }
        // Bubble up to parent
        if (Functions.IsMethod(__Usual.ToObject(this.Owner), "NOTIFY")) {
            Functions.Send(this.Owner, new __Symbol("NOTIFY"), sEvent, uExtra);
        }
        return __Usual._NIL;
    }
    public virtual void ReloadSpesification(params __Usual[] args) {
    }
    public virtual void ReloadStandardComponentData(params __Usual[] args) {
    }
    public override void SetReadOnly(bool lValue) {
        // Returning on an unchanged value avoids sending SETREADONLY to every page again.
        if (lValue == lIsReadOnly) {
            return;
        }
        lIsReadOnly = lValue;
        if (lValue) {
            oSaveButton.Disable();
        } else {
            oSaveButton.Enable();
        }
        uint iT;
        uint i;
        iT = (uint)oTabControl.TabCount;
        // Tab pages are numbered from 1, and pages without a SetReadOnly method are skipped.
        for (i = 1; i <= iT; i++) {
            if (Functions.IsMethod(__Usual.ToObject(oTabControl.GetTabPage(i)), "SETREADONLY")) {
                Functions.Send(oTabControl.GetTabPage(i), new __Symbol("SETREADONLY"), lValue);
            }
        }
    }
    public virtual void ShowFullLog(params __Usual[] args) {
        DBItem oComp;
        oComp = oItem;
        if (Functions.Empty(oComp)) {
            return;
        }
        // The wait cursor is shown only while the log view is being started.
        Library_XSharp.Functions.ShowWaitCursor();
        new LogViewWindowItemStarter().Start(oProject, "ENUM_LOG_VIEW_TYPE_MIDAFEN", oComp);
        Library_XSharp.Functions.ShowNormalCursor();
    }
}
