/*
 * A record detail dialog that tracks unsaved edits and guards closing on them. Draw asks a drawer
 * object to lay out the elements, appends the drawer's element groups to aGUIElements and clears
 * the change flag. The edit, list, check box and date handlers then set lHasChanged. Load passes
 * the record to oContainer, Save writes through oContainer and notifies the owner, and QueryClose
 * offers to save or reload while changes are pending. The collected groups also feed the Excel and
 * Word exports and SetReadOnly, so those only reach elements that some Draw call has appended.
 */
using Library;
using System;
using XSharp;
using VO;
using Usual = XSharp.__Usual;
using Array = XSharp.__Array;
using Symbol = XSharp.__Symbol;
using Functions = XSharp.RT.Functions;
public class DBItemDetailWindow : ResizableDialog, IExport2Excel, IExport2Word
{
    protected Torvoza.Galtenix.Classes.Project oProject;
    protected Torvoza.Galtenix.Classes.DBRecord oItem;
    protected string cTitle;
    /// <summary>
    /// Binds the record to the drawn controls; Load pushes records into it and Save writes through
    /// it. Save calls it without a check, so it must be set before changes to a loaded record are
    /// saved.
    /// </summary>
    protected GUIElementDBItemContainer oContainer;
    protected PushButton oSaveButton;
    /// <summary>
    /// Set by the change handlers and cleared by Draw, by Load when a container exists, and by a
    /// successful Save; Save and QueryClose do their work only while it is true.
    /// </summary>
    protected bool lHasChanged;
    /// <summary>
    /// Only the check box branch of ButtonClick consults this; edit, list and date changes set
    /// lHasChanged even when the dialog is read-only.
    /// </summary>
    protected bool lIsReadOnly;
    /// <summary>
    /// Array of element groups, each an array whose entries expose a Control; every Draw call
    /// appends to it and SetReadOnly searches it.
    /// </summary>
    protected Array aGUIElements;

    public DBItemDetailWindow()
    {
        this.aGUIElements = new Array();
    }

    /// <summary>
    /// DBItemDetailWindow(oOwner, oProject, lModal): an empty detail dialog of the project's records;
    /// the subclass draws its elements (Draw) and binds them through oContainer.
    /// </summary>
    public DBItemDetailWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject, bool lModal = false)
        : base(oOwner is Usual uOwner ? Usual.ToObject(uOwner) : oOwner, "IDD_DEFDLG", lModal)
    {
        this.oProject = oProject;
        this.aGUIElements = new Array();
    }
    public virtual bool HasChanged
    {
        get
        {
            return this.lHasChanged;
        }
        set
        {
            this.lHasChanged = value;
        }
    }
    public virtual Torvoza.Galtenix.Classes.DBRecord Item
    {
        get
        {
            return this.oItem;
        }
    }
    public virtual string Title
    {
        get
        {
            return this.cTitle;
        }
    }
    public override Usual ButtonClick(params Usual[] a)
    {
        Usual oControlEvent = a != null && a.Length >= 1 ? a[0] : Usual._NIL;
        base.ButtonClick(new Usual[] { oControlEvent });
        // A click counts as a change only when the event names a control, that control is a check
        // box and the dialog is not read-only; push buttons and other controls leave the flag
        // alone.
        if (this != null && Usual.__InexactNotEquals(Functions.IVarGet(Usual.ToObject(oControlEvent), "Control"), Usual._NIL) && Functions.IsInstanceOf(Usual.ToObject(Functions.IVarGet(Usual.ToObject(oControlEvent), "Control")), "CheckBox") && !lIsReadOnly)
        {
            this.lHasChanged = true;
        }
        return Usual._NIL;
    }
    public override Usual DateTimeSelectionChanged(params Usual[] a)
    {
        Usual oDE = a != null && a.Length >= 1 ? a[0] : Usual._NIL;
        // Set before the base handler runs, so the change is recorded even if the base handler
        // reacts to the new date.
        this.lHasChanged = true;
        base.DateTimeSelectionChanged(new Usual[] { oDE });
        return Usual._NIL;
    }
    public override Usual Draw(params Usual[] a)
    {
        // Arguments in order: drawer, position, column count, element alignment, bounding box; all
        // but the drawer are passed on to the drawer's own Draw with this dialog inserted as its
        // first argument.
        int nArgs = a != null ? a.Length : 0;
        Usual oDrawer = nArgs >= 1 ? a[0] : Usual._NIL;
        Usual oPoint = nArgs >= 2 ? a[1] : Usual._NIL;
        Usual nNoCols = nArgs >= 3 ? a[2] : Usual._NIL;
        Usual aElementAlignment = nArgs >= 4 ? a[3] : Usual._NIL;
        Usual aBB = nArgs >= 5 ? a[4] : Usual._NIL;
        BoundingBox oBB = (BoundingBox)Usual.ToObject(Functions.Send(oDrawer, "Draw", (Usual)this, oPoint, nNoCols, aElementAlignment, aBB));
        // Appended rather than replaced, so repeated Draw calls accumulate their groups and the
        // exports and SetReadOnly see all of them.
        Library_XSharp.Functions.AAppend(this.aGUIElements, (Array)Usual.ToObject(Functions.IVarGet(Usual.ToObject(oDrawer), "GUIElements")));
        // Cleared after drawing so a freshly drawn dialog starts out unchanged.
        this.lHasChanged = false;
        return (Usual)oBB;
    }
    public override Usual EditChange(params Usual[] a)
    {
        Usual oControlEvent = a != null && a.Length >= 1 ? a[0] : Usual._NIL;
        base.EditChange(new Usual[] { oControlEvent });
        if (this != null)
        {
            this.lHasChanged = true;
        }
        return Usual._NIL;
    }
    public virtual bool Export2Excel()
    {
        return this.DoExport2Excel(null, 0);
    }
    /// <summary>
    /// With no writer given, a new Excel writer is started and shown at the end; a writer passed in
    /// is only written to and left for the caller to show. nHeaderStyle is not used on either path.
    /// </summary>
    public virtual bool DoExport2Excel(ExcelListWriter oWriter, int nHeaderStyle)
    {
        bool lShow = true;
        if (Functions.Empty(oWriter))
        {
            oWriter = new ExcelWriter();
            // When the writer cannot start, false is returned before anything is written.
            if (!oWriter.Start())
            {
                return false;
            }
        }
        else
        {
            lShow = false;
        }
        try
        {
            ((ExcelWriter)oWriter).WriteGUIElements(aGUIElements, this.Caption, oProject);
        }
        catch (Integration.Office.ExcelWrapperException oExcel)
        {
            // Office errors are reported in an error box and the method returns false without
            // showing the writer.
            new ErrorBox(Usual._NIL, (Usual)oExcel.Message).Show();
            return false;
        }
        if (lShow)
        {
            ((ExcelWriter)oWriter).Show();
        }
        return true;
    }
    public virtual bool Export2Word()
    {
        return this.DoExport2Word(null, 0);
    }
    public virtual bool DoExport2Word(WordListWriter oWriter, int nHeaderStyle)
    {
        // Same flow as the Excel export, but no exception is caught here, so a failure inside
        // WriteGUIElements reaches the caller.
        bool lShow = true;
        if (Functions.Empty(oWriter))
        {
            oWriter = new WordWriter();
            if (!oWriter.Start())
            {
                return false;
            }
        }
        else
        {
            lShow = false;
        }
        WordWriter oWriter2 = (WordWriter)oWriter;
        oWriter2.WriteGUIElements(aGUIElements, this.Caption, oProject);
        if (lShow)
        {
            oWriter2.Show();
        }
        return true;
    }
    public override Usual Destroy(params Usual[] a)
    {
        // The context menu is destroyed and cleared before the base Destroy runs.
        if (Usual.__InexactNotEquals(this.ContextMenu, Usual._NIL))
        {
            Functions.Send(this.ContextMenu, "Destroy");
            this.ContextMenu = Usual._NIL;
        }
        return base.Destroy();
    }
    public override Usual ListBoxSelect(params Usual[] a)
    {
        Usual oControlEvent = a != null && a.Length >= 1 ? a[0] : Usual._NIL;
        base.ListBoxSelect(new Usual[] { oControlEvent });
        // A selection counts as a change only when the event carries a control.
        if (this != null && Usual.__InexactNotEquals(oControlEvent, Usual._NIL) && Usual.__InexactNotEquals(Functions.IVarGet(Usual.ToObject(oControlEvent), "Control"), Usual._NIL))
        {
            this.lHasChanged = true;
        }
        return Usual._NIL;
    }
    /// <summary>
    /// Returns true on every path. The same record (compared by reference) is skipped unless
    /// lForceReload is set; otherwise it is stored and, when a container exists, pushed into it and
    /// the change flag is cleared. Without a container the flag keeps its value.
    /// </summary>
    public virtual bool Load(Torvoza.Galtenix.Classes.DBRecord oItem, bool lForceReload)
    {
        if ((object)this.oItem == (object)oItem && !lForceReload)
        {
            return true;
        }
        this.oItem = oItem;
        if (!(Functions.Empty((Usual)oContainer)))
        {
            this.oContainer.Item = oItem;
            this.lHasChanged = false;
        }
        return true;
    }
    public override Usual QueryClose(params Usual[] a)
    {
        Usual oE = a != null && a.Length >= 1 ? a[0] : Usual._NIL;
        // Closing is refused only when the save asked for fails. Answering yes saves, answering no
        // reloads the record so the discarded edits do not stay on screen.
        if (this.lHasChanged)
        {
            if (Library_XSharp.Functions.YesNoBox(Languages.Language.GetLang("LANG_DATA_CHANGED_CAPTION"), Languages.Language.GetLang("LANG_DATA_CHANGED_DESC"), this))
            {
                if (!this.Save())
                {
                    return false;
                }
            }
            else
            {
                // Forced, because the record is the same object and the identity check in Load
                // would otherwise skip it, leaving the discarded edits on screen.
                this.Load(this.oItem, true);
            }
        }
        return true;
    }
    public virtual void Reload(params Usual[] a)
    {
        // Does nothing while no record is loaded.
        if (!(Functions.Empty((Usual)oItem)))
        {
            this.Load(this.oItem, true);
        }
    }
    /// <summary>
    /// Returns true when there is nothing to save, that is with no change or no record; returns
    /// false only when oContainer.Save fails, and then lHasChanged stays set.
    /// </summary>
    public virtual bool Save(params Usual[] a)
    {
        bool lAdd = false;
        if (this.lHasChanged && !(Functions.Empty((Usual)oItem)))
        {
            // Read before oContainer.Save, so the owner notification reflects whether the record
            // was new before this save.
            if (oItem.IsNew)
            {
                lAdd = true;
            }
            if (this.oContainer.Save())
            {
                this.lHasChanged = false;
                // The owner is told only if it has a Notify method, with one symbol for a new
                // record and another for an existing one.
                if (Functions.IsMethod(Usual.ToObject(this.Owner), "Notify"))
                {
                    if (lAdd)
                    {
                        Functions.Send(this.Owner, "Notify", h._add, (Usual)oItem);
                    }
                    else
                    {
                        Functions.Send(this.Owner, "Notify", h._save, (Usual)oItem);
                    }
                }
            }
            else
            {
                return false;
            }
        }
        return true;
    }
    public virtual void SetFocusInDefaultControl(params Usual[] a)
    {
    }
    /// <summary>
    /// Walks every child control. A control that belongs to a drawn element is switched through
    /// that element; other controls, except fixed texts and push buttons, are handled directly:
    /// single- and multi-line edits get ReadOnly, anything else is disabled or enabled.
    /// </summary>
    public virtual void SetReadOnly(bool lValue)
    {
        this.lIsReadOnly = lValue;
        Array aControls = (Array)Usual.ToObject(this.GetAllChildren());
        Array aGroup;
        // XSharp arrays are 1-based, hence the loop from 1 and the -1 on every index.
        for (uint x = 1; x <= Functions.ALen(aControls); ++x)
        {
            if (Functions.IsInstanceOf(Usual.ToObject(aControls[(int)x - 1]), "CONTROL"))
            {
                Control oControl = (Control)Usual.ToObject(aControls[(int)x - 1]);
                uint aPos;
                bool lFound = false;
                uint nGroups = Functions.ALen(this.aGUIElements);
                for (uint aGroupI = 1; aGroupI <= nGroups; ++aGroupI)
                {
                    aGroup = (Array)Usual.ToObject(this.aGUIElements[(int)aGroupI - 1]);
                    aPos = 0;
                    for (uint nElement = 1; nElement <= Functions.ALen(aGroup); ++nElement)
                    {
                        // Matches the element whose Control is this child; the first match in a
                        // group wins.
                        if (Usual.__InexactEquals(Functions.IVarGet(Usual.ToObject(aGroup[(int)nElement - 1]), "Control"), (Usual)oControl))
                        {
                            aPos = nElement;
                            break;
                        }
                    }
                    if (aPos > 0)
                    {
                        GUIElement oE = (GUIElement)Usual.ToObject(aGroup[(int)aPos - 1]);
                        bool lHadChanged = this.HasChanged;
                        oE.SetReadOnly(lValue);
                        lFound = true;
                        // If switching the element flags a change the dialog did not have before,
                        // the flag is reset so toggling read-only is not counted as an edit.
                        if (!lHadChanged && this.HasChanged)
                        {
                            this.HasChanged = false;
                        }
                        // Stops at the first group that contains the control.
                        break;
                    }
                }

                // Reached only for controls not found in any element group; fixed texts are
                // skipped here.
                if (!(Functions.IsInstanceOf(oControl, "FIXEDTEXT") || lFound))
                {
                    if (!Functions.IsInstanceOf(oControl, "PUSHBUTTON"))
                    {
                        if (Functions.IsInstanceOf(oControl, "SINGLELINEEDIT") || Functions.IsInstanceOf(oControl, "MULTILINEEDIT"))
                        {
                            oControl.ReadOnly = (Usual)lValue;
                        }
                        else if (lValue)
                        {
                            oControl.Disable();
                        }
                        else
                        {
                            oControl.Enable();
                        }
                    }
                }
            }
        }
    }
}
