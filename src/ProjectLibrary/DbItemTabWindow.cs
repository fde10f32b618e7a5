/*
 * A tabbed record dialog that fills its pages lazily: Load loads only the current page, and
 * TabSelect and SelectNextTab call Load after each switch. Load picks the page's loader by class
 * (DynamicFlagWindow through the field data manager, PictureWindow, FlatFlagWindow) and otherwise
 * by whichever LoadFromItem or Load method the page offers. QueryClose walks all pages, selects
 * each one with pending changes and lets it run its own close check, raising a one-shot flag that
 * LastQueryCloseDialogFired reports. Save writes the current page, SaveAll every page, and
 * SetReadOnly is forwarded to pages that support it.
 */
using Library_XSharp;
using System;
using XSharp;
using VO;
using Torvoza.Galtenix.ProjectLibrary;
using Usual = XSharp.__Usual;
using Array = XSharp.__Array;
using Symbol = XSharp.__Symbol;
using Functions = XSharp.RT.Functions;
public class DbItemTabWindow : OfficeExportDynDataDialog
{
    protected FixedText oHeading;
    protected FixedIcon oFixedIcon;
    /// <summary>
    /// Raised by QueryClose for each changed page it visits; cleared when LastQueryCloseDialogFired
    /// reads it.
    /// </summary>
    protected bool lQueryCloseDialog;

    public DbItemTabWindow()
    {
    }

    /// <summary>
    /// DbItemTabWindow(oOwner, oProject): the record's heading (with the read-only icon, hidden to
    /// start) over the tab control that holds its pages; the subclass appends the pages.
    /// </summary>
    public DbItemTabWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject) : base(oOwner, oProject)
    {
        // Heading and icon sit at y = nHeight - 25 and the tab control at the origin with height
        // nHeight - 35; for a 400 by 300 canvas that gives a 200-wide heading at y 275 and a 400
        // by 265 tab control.
        int nWidth = (int)Functions.IVarGet(Usual.ToObject(this.CanvasArea), "Width");
        int nHeight = (int)Functions.IVarGet(Usual.ToObject(this.CanvasArea), "Height");
        this.oHeading = new FixedText(this, -1, new Point(30, nHeight - 25), new Dimension(nWidth - 200, 20), "");
        this.oFixedIcon = new FixedIcon(this, -1, new Point(5, nHeight - 25), null, new Dimension(16, 16));
        this.oFixedIcon.Hide();
        this.oTabControl = new _TabControl(this, 1, new Point(0, 0), new Dimension(nWidth, nHeight - 35));
    }
    public virtual Torvoza.Galtenix.Classes.DBItem Item
    {
        get
        {
            return (Torvoza.Galtenix.Classes.DBItem)(object)this.oItem;
        }
    }

    /// <summary>
    /// Returns true at most once per raise: reading clears the flag, so a second read gives false
    /// until QueryClose raises it again.
    /// </summary>
    public virtual bool LastQueryCloseDialogFired
    {
        get
        {
            if (this.lQueryCloseDialog)
            {
                this.lQueryCloseDialog = false;
                return true;
            }
            return false;
        }
    }

    public virtual MyTabControl TabControl
    {
        get
        {
            return this.oTabControl;
        }
    }

    /// <summary>
    /// Refuses every drop offered through this check; DropObjects itself forwards to the current
    /// page when that page supports it.
    /// </summary>
    public virtual bool AcceptDropObjects(Array a)
    {
        return false;
    }

    public virtual void DropObjects(Array aObjects)
    {
        if (Functions.IsMethod(Usual.ToObject(this.oTabControl.CurrentPage), "DropObjects"))
        {
            Functions.Send(this.oTabControl.CurrentPage, (Usual)"DropObjects", (Usual)aObjects);
        }
    }

    public override Usual Destroy(params Usual[] a)
    {
        Functions.Send(this.ContextMenu, "Destroy");
        this.ContextMenu = Usual._NIL;
        return base.Destroy();
    }

    /// <summary>
    /// Arguments: record, force flag. The record is stored even when there is no tab control, then
    /// only the current page is loaded. Returns false when that page's load fails, true otherwise,
    /// including when no branch matches.
    /// </summary>
    public virtual bool Load(params Usual[] a)
    {
        int nArgs = a != null ? a.Length : 0;
        Usual oItem = nArgs >= 1 ? a[0] : Usual._NIL;
        Usual lForceReload = nArgs >= 2 ? a[1] : Usual._NIL;
        this.oItem = (Torvoza.Galtenix.Classes.DBItem)Usual.ToObject(oItem);
        if (!(Functions.Empty((Usual)oTabControl)))
        {
            // The class checks come first, so pages of these classes never reach the LoadFromItem
            // or Load fallbacks below.
            if (Functions.IsInstanceOfUsual(this.oTabControl.CurrentPage, "DynamicFlagWindow"))
            {
                if (Functions.Empty(oFieldDataManager))
                {
                    // A missing field data manager is reported in a message box, yet Load still
                    // returns true.
                    Library_XSharp.Functions.ErrorMsgBox("", Functions.AsString((Usual)this) + " Load() FieldDataManager not set. Must be set at Init()", this);
                }
                else
                {
                    // The manager is repointed only when it holds another record or a reload is
                    // forced.
                    if ((object)this.oFieldDataManager.Item != (object)this.oItem || (bool)lForceReload)
                    {
                        this.oFieldDataManager.Item = (Torvoza.Galtenix.Classes.DBItem)Usual.ToObject(oItem);
                    }
                    if (!((DynamicFlagWindow)Usual.ToObject(this.oTabControl.CurrentPage)).Load(this.oFieldDataManager, (bool)lForceReload))
                    {
                        return false;
                    }
                }
            }
            else if (Functions.IsInstanceOfUsual(this.oTabControl.CurrentPage, "PictureWindow"))
            {
                if (!(bool)Functions.Send(this.oTabControl.CurrentPage, (Usual)"LoadFromItem", oItem, lForceReload))
                {
                    return false;
                }
            }
            else if (Functions.IsInstanceOfUsual(this.oTabControl.CurrentPage, "FLATFLAGWINDOW"))
            {
                if (!((FlatFlagWindow)Usual.ToObject(this.oTabControl.CurrentPage)).LoadWithForced((Torvoza.Galtenix.Classes.DBItem)Usual.ToObject(oItem), (bool)lForceReload))
                {
                    return false;
                }
            }
            else if (!(Functions.Empty(this.oTabControl.CurrentPage)) && Functions.IsMethod(Usual.ToObject(this.oTabControl.CurrentPage), "LoadFromItem"))
            {
                if (!(bool)Functions.Send(this.oTabControl.CurrentPage, (Usual)"LoadFromItem", oItem, lForceReload))
                {
                    return false;
                }
            }
            else if (!(Functions.Empty(this.oTabControl.CurrentPage)) && Functions.IsMethod(Usual.ToObject(this.oTabControl.CurrentPage), "LOAD"))
            {
                if (!(bool)Functions.Send(this.oTabControl.CurrentPage, (Usual)"Load", oItem, lForceReload))
                {
                    return false;
                }
            }
        }
        return true;
    }

    public override Usual QueryClose(params Usual[] a)
    {
        Usual oE = a != null && a.Length >= 1 ? a[0] : Usual._NIL;
        if (!(Functions.Empty((Usual)oTabControl)))
        {
            // Pages are checked in tab order and the first page whose own close check refuses
            // stops the close; pages without a HasChanged access are skipped.
            for (int x = 1, upper = this.oTabControl.TabCount; x <= upper; ++x)
            {
                Window oWindow = (Window)Usual.ToObject(this.oTabControl.GetTabPage(x));
                if (!(Functions.Empty((Usual)oWindow)) && Functions.IsAccess(oWindow, "HasChanged") && (bool)Functions.IVarGet(oWindow, "HasChanged"))
                {
                    this.lQueryCloseDialog = true;
                    // __GetSymbolFromIndex takes a 0-based index while x counts from 1; the page
                    // is selected so it is visible during its own prompt.
                    this.oTabControl.SelectTab((Usual)this.oTabControl.__GetSymbolFromIndex(x - 1));
                    if (!(bool)oWindow.QueryClose(oE))
                    {
                        return (Usual)false;
                    }
                }
            }
        }
        return true;
    }

    public virtual bool Save(params Usual[] a)
    {
        // Returns true when there is no tab control, no current page or no Save method; false only
        // when the page's Save returns false.
        if (!(Functions.Empty((Usual)oTabControl)) && !(Functions.Empty(this.oTabControl.CurrentPage)) && Functions.IsMethod(Usual.ToObject(this.oTabControl.CurrentPage), "Save") && !(bool)Functions.Send(this.oTabControl.CurrentPage, (Usual)"Save"))
        {
            return false;
        }
        return true;
    }

    public virtual bool SaveAll(params Usual[] a)
    {
        uint I = 0;
        uint COUNT = 0;
        bool lRes = true;
        if (!(Functions.Empty((Usual)oTabControl)))
        {
            for (I = 1, COUNT = (uint)this.oTabControl.TabCount; I <= COUNT; I++)
            {
                if (!(Functions.Empty(this.oTabControl.GetTabPage(I))) && Functions.IsMethod(Usual.ToObject(this.oTabControl.GetTabPage(I)), "Save"))
                {
                    // Every page with a Save is called even after an earlier failure; the result
                    // is false if any of them returned false.
                    bool lDummyRes = (bool)Functions.Send(this.oTabControl.GetTabPage(I), (Usual)"Save");
                    lRes = lRes && lDummyRes;
                }
            }
        }
        return lRes;
    }

    public virtual unsafe void SelectNextTab(bool lNext)
    {
        Library_XSharp.Functions.ShowWaitCursor();
        int ILPos = VOWin32APILibrary.Functions.TabCtrl_GetCurSel(this.oTabControl.Handle());
        if (lNext)
        {
            // Wraps around: with 4 tabs, moving next from index 3 gives 4, which becomes 0, and
            // moving back from 0 gives -1, which becomes 3.
            ILPos = ILPos + 1;
        }
        else
        {
            ILPos = ILPos - 1;
        }
        if (ILPos >= this.oTabControl.TabCount)
        {
            ILPos = 0;
        }
        else
        {
            if (ILPos < 0)
            {
                ILPos = this.oTabControl.TabCount - 1;
            }
        }
        this.oTabControl.SelectTab((Usual)this.oTabControl.__GetSymbolFromIndex(ILPos));
        // Not forced, so a page already holding this record can skip reloading it.
        this.Load((Usual)this.oItem, false);
        Library_XSharp.Functions.ShowNormalCursor();
    }

    public virtual void SetReadOnly(bool lValue)
    {
        if (!(Functions.Empty((Usual)oTabControl)))
        {
            uint nTabCount = (uint)this.oTabControl.TabCount;
            for (uint I = 1; I <= nTabCount; ++I)
            {
                if (Functions.IsMethod(Usual.ToObject(this.oTabControl.GetTabPage(I)), "SetReadOnly"))
                {
                    Functions.Send(this.oTabControl.GetTabPage(I), (Usual)"SetReadOnly", (Usual)lValue);
                }
            }
        }
    }

    public virtual Usual StartDrag(params Usual[] a)
    {
        Usual oWin = a != null && a.Length >= 1 ? a[0] : Usual._NIL;
        if (!(Functions.Empty(this.Owner)))
        {
            // Drag start is handed to the owner; without an owner the result is NIL.
            return Functions.Send(this.Owner, (Usual)"startdrag", oWin);
        }
        return Usual._NIL;
    }

    public override Usual TabSelect(params Usual[] a)
    {
        Usual oCNE = a != null && a.Length >= 1 ? a[0] : Usual._NIL;
        Library_XSharp.Functions.ShowWaitCursor();
        base.TabSelect(new Usual[] { oCNE });
        // The newly selected page is loaded with the current record after the base handler has
        // switched tabs.
        this.Load((Usual)this.oItem, false);
        Symbol nCNE = this.oTabControl.SelectedTab;
        this.oTabControl.SelectTab((Usual)nCNE);
        Library_XSharp.Functions.ShowNormalCursor();
        return Usual._NIL;
    }
}
