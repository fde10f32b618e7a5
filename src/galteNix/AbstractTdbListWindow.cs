/*
 * A list window over database records that copies selected records after a rights check and
 * confirmation, picks an icon per record kind, switches a user-view column filter and reports
 * selection changes to its owner. Copy hands the selected records to _Copy, which saves each copy
 * and adds it to the list and, for system records, to the owning view window. UserViewTypeChanged
 * builds a filter and passes it to the inherited dynamic-column code. ListViewSelectionChanged
 * keeps the last reported record in oLastChangedItem, so that re-selecting the same record sends
 * nothing to the owner.
 */
using XSharp;
using Torvoza.Galtenix.ProjectLibrary;


public class AbstractTdbListWindow : DynDbRecordListWindow
{
    /// <summary>
    /// The owner when it is a TdbViewWindow, otherwise null; _Copy also adds copied system records
    /// to it.
    /// </summary>
    protected TdbViewWindow oTdbViewWindow;
    /// <summary>
    /// True while UserViewTypeChanged has set a non-empty view type.
    /// </summary>
    protected bool lUserViewFilterOn;
    /// <summary>
    /// The record last sent to the owner's LISTSELECTIONCHANGED, compared by reference.
    /// </summary>
    protected Torvoza.Galtenix.Classes.DBRecord oLastChangedItem;

    public AbstractTdbListWindow()
    {
    }

    /// <summary>A list in the Midafen window (owner a TdbViewWindow) or in a chooser dialog.</summary>
    public AbstractTdbListWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject)
        : base(oOwner, oProject)
    {
        // The `as` cast gives null for any other owner, such as a chooser dialog, so later uses
        // test it with Empty first.
        this.oTdbViewWindow = oOwner as TdbViewWindow;
    }

    public override void Copy(params __Usual[] args)
    {
        _Copy(GetSelectedDBRecords(), 1);
    }

    public virtual void Clear(params __Usual[] a)
    {
        this.aItems = new __Array(new __Usual[] {  });
        this.RefreshListView();
    }

    /// <summary>
    /// Makes nTimes copies of every record in aRecords; for example, 3 records with nTimes 2 give 6
    /// copies, each saved separately.
    /// </summary>
    public virtual void _Copy(__Array aRecords, int nTimes)
    {
        int i;
        int j;
        int nLen;
        if (XSharp.RT.Functions.Empty(aRecords))
        {
            return;
        }
        // Rights levels above 2 end the copy before any prompt is shown.
        if ((int)this.oProject.User.TdbRights > 2)
        {
            return;
        }
        if (!(Library_XSharp.Functions.YesNoBox(Languages.Language.GetLang("LANG_CONFIRM_CONTINUE"), Languages.Language.GetLang("LANG_CONFIRM_COPY_ELEMENTS"), this)))
        {
            return;
        }
        nLen = (int)XSharp.RT.Functions.ALen(aRecords);
        // Each record's class name is compared with the one before it, so the whole array must be
        // one class; a single record skips the loop, and a mixed selection stops before anything
        // is saved.
        for (i = 2; i <= nLen; i += 1)
        {
            if (XSharp.RT.Functions.ClassName(__Usual.ToObject(aRecords[i - 2])) != XSharp.RT.Functions.ClassName(__Usual.ToObject(aRecords[i - 1])))
            {
                Library_XSharp.Functions.InformationBox(Languages.Language.GetLang("LANG_ERROR"), Languages.Language.GetLang("LANG_CAN_ONLY_COPY_SAME_TYPE_OF_OBJECTS"), this);
                return;
            }
        }
        Library_XSharp.Functions.ShowWaitCursor();
        for (i = 1; i <= nLen; i += 1)
        {
            Torvoza.Galtenix.Classes.DBRecord record = (Torvoza.Galtenix.Classes.DBRecord)__Usual.ToObject(aRecords[i - 1]);
            for (j = 1; j <= nTimes; j += 1)
            {
                Torvoza.Galtenix.Classes.DBRecord oDBRecord = record.Copy();
                // An empty copy or a failed Save is skipped without a message, so fewer items than
                // requested can be added.
                if (!XSharp.RT.Functions.Empty((__Usual)oDBRecord))
                {
                    if (oDBRecord.Save())
                    {
                        this.Add(oDBRecord);
                        // System copies also go into the view window's level items, but only when
                        // this list is owned by a TdbViewWindow.
                        if (XSharp.RT.Functions.IsInstanceOf(oDBRecord, "TDBSYSTEM") && (!XSharp.RT.Functions.Empty((__Usual)this.oTdbViewWindow)))
                        {
                            this.oTdbViewWindow.AddLevelItem((Torvoza.Galtenix.Classes.TdbLevelItem)oDBRecord);
                        }
                    }
                }
            }
        }
        Library_XSharp.Functions.ShowNormalCursor();
    }

    /// <summary>
    /// Icon index is 2 for a standard component, 1 for any other component, and 3 for every other
    /// record type.
    /// </summary>
    public override int GetImageIndex(Torvoza.Galtenix.Classes.DBRecord oItem)
    {
        if (XSharp.RT.Functions.IsInstanceOfUsual((__Usual)oItem, "TDBCOMPONENT"))
        {
            if (((Torvoza.Galtenix.Classes.TdbComponent)((object)oItem)).IsStandard)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            return 3;
        }
    }

    public virtual void UserViewTypeChanged(string cToType)
    {
        TdbUserViewCacheFilter oFilter;
        oFilter = new TdbUserViewCacheFilter(new __Usual[] { (__Usual)this.oProject });
        oFilter.SetViewType(cToType);
        // An empty type clears the flag, but the filter is still built and applied with that empty
        // type.
        if (!XSharp.RT.Functions.Empty(cToType))
        {
            this.lUserViewFilterOn = true;
        }
        else
        {
            this.lUserViewFilterOn = false;
        }
        this.SetDynamicFieldCacheFilter(oFilter);
    }

    public override __Usual ListViewSelectionChanged(params __Usual[] args)
    {
        Torvoza.Galtenix.Classes.DBRecord oNow;
        // With several rows selected and an owner that handles it, the whole selection is sent,
        // focus returns to the list, and oLastChangedItem is left as it was.
        if (this.oListView.SelectedCount > (__Usual)1 && XSharp.RT.Functions.IsMethod(__Usual.ToObject(this.Owner), "LISTSELECTIONCHANGEDMULTIPLE"))
        {
            Library_XSharp.Functions.ShowWaitCursor();
            XSharp.RT.Functions.Send(this.Owner, (__Usual)"LISTSELECTIONCHANGEDMULTIPLE", (__Usual)this.GetSelectedDBRecords());
            this.oListView.SetFocus();
            Library_XSharp.Functions.ShowNormalCursor();
            return __Usual._NIL;
        }
        oNow = this.GetSelectedDBRecord();
        if ((object)(this.oLastChangedItem) == (object)(oNow))
        {
            return __Usual._NIL;
        }
        // After the equality check above, this passes when a record is selected or when the list
        // is empty; an empty selection in a non-empty list is ignored and keeps the last item,
        // while an emptied list resets oLastChangedItem and sends the empty selection.
        if ((!XSharp.RT.Functions.Empty((__Usual)oNow)) && ((object)(oNow) != (object)this.oLastChangedItem) || (this.oListView.ItemCount == (__Usual)0))
        {
            this.oLastChangedItem = oNow;
            // The owner's method is looked up by name at run time; without it, oLastChangedItem is
            // still updated.
            if (XSharp.RT.Functions.IsMethod(__Usual.ToObject(this.Owner), "LISTSELECTIONCHANGED"))
            {
                Library_XSharp.Functions.ShowWaitCursor();
                XSharp.RT.Functions.Send(this.Owner, (__Usual)"LISTSELECTIONCHANGED", (__Usual)oNow);
                Library_XSharp.Functions.ShowNormalCursor();
            }
        }
        return __Usual._NIL;
    }
}
