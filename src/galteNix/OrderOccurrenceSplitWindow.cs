/*
 * Lists where purchased articles sit in rooms and lets users edit those placements for an order.
 * OrderOccurrenceSplitWindow stacks an article list above a room-occurrence list. Its Load hands
 * the order to the occurrence pane first, then the base Load fills the article pane and clears the
 * occurrence pane. AggregatedOccurrenceChanged later refills that pane with the chosen
 * occurrence's item. Edits to placements are refused while the order is locked and are gated by
 * the user's tender rights. The remaining types export the first list pane to Excel or Word, host
 * the purchase view by native handle, and add permission-aware dynamic tabs to a purchase item's
 * tab window.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using XSharp;
using XSharp.RT;
using VO;
using Library;
using PurchaseViewWindow = Torvoza.Galtenix.PurchaseViewWindow;
using Desktop;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.ProjectLibrary;

/// <summary>
/// Checkbox list of the room occurrences of one accumulated agreement article, where ticking a row
/// sets that occurrence's Include flag; deleting does nothing here.
/// </summary>
public class OrderChooseOIRWin : PurchaseOccurrenceInRoomWindow
{
    /// <summary>
    /// OrderChooseOIRWin(oOwner, oProject, oListType): the rooms of an agreement article to include in
    /// the order, each ticked as it is included, with its quantity, option and owner.
    /// </summary>
    public OrderChooseOIRWin(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType) : base(oOwner, oProject, oListType)
    {
        var symRoom = new __Symbol("ROOM");
        // The field, name, width and type arrays are read in parallel by BuildListView, so each
        // must keep exactly six entries in the same column order.
        aListViewColumFields = new __Array(new __Usual[] {
            new __Array(new __Usual[] { 2, symRoom, "RoomFunctionNumber" }), new __Array(new __Usual[] { 2, symRoom, "Name" }),
            "EquipmentListName", "Quantity", "QuantityOption", "Owner" });
        aListViewColumNames = new __Array(new __Usual[] {
            Languages.Language.GetLang("LANG_ROOM_FUNC_NO") + ":", Languages.Language.GetLang("LANG_NAME") + ":", Languages.Language.GetLang("LANG_EQUIPMENT_LIST") + ":",
            Languages.Language.GetLang("LANG_QUANTITY") + ":", Languages.Language.GetLang("LANG_QUANTITY_OPTION") + ":", Languages.Language.GetLang("LANG_OWNER") + ":" });
        aListViewColumWidth = new __Array(new __Usual[] { 10, 20, 12, 9, 9, 8 });
        aListViewColumType = new __Array(new __Usual[] { "", "", "", "I", "I", "" });
        // The checkbox field and the extended style are set before EnableCheckBoxes and
        // BuildListView, so the columns are built with checkboxes already on.
        cCheckBoxValueField = "Include";
        oListView.SetExStyle(512, true);
        EnableCheckBoxes();
        BuildListView();
    }

    public override void Delete(params __Usual[] a)
    {
    }

    public override __Array GetOccurrenceObjectsFromItem(DBItem oItem)
    {
        // Items given to this window must be OrderOccurrenceAccumulatedToInclude; any other DBItem
        // makes this cast throw instead of yielding an empty list.
        return ((OrderOccurrenceAccumulatedToInclude)oItem).Occurrences;
    }

    public override __Usual ListViewItemChanged(params __Usual[] a)
    {
        var oEvent = (a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL;
        ListViewItem oLVI;
        __Usual uRetVal;
        var oColumn = (ListViewColumn)__Usual.ToObject(oListView.GetColumn(1));
        // The base handler runs first, and its return value is passed back unchanged after the
        // Include flag is synced.
        uRetVal = base.ListViewItemChanged(oEvent);

        // The row's object is taken from the value stored under column 1's name symbol and cast to
        // OrderOccurrenceToInclude, whose Include then mirrors the checkbox state; an event
        // without a list item changes nothing.
        oLVI = (ListViewItem)__Usual.ToObject(Functions.IVarGet(__Usual.ToObject(oEvent), "ListViewItem"));
        if (!Functions.Empty(oLVI))
        {
            ((OrderOccurrenceToInclude)__Usual.ToObject(oLVI.GetValue(oColumn.NameSym))).Include = oLVI.Checked;
        }

        return uRetVal;
    }
}

/// <summary>
/// Order view: order articles in pane 1 (top) and their room placements in pane 2 (bottom).
/// </summary>
public class OrderOccurrenceSplitWindow : PurchaseOccurrenceSplitWindow
{
    public OrderOccurrenceSplitWindow()
    {
    }

    /// <summary>
    /// OrderOccurrenceSplitWindow(oOwner, oProject): the order's articles (OrderAOWin) above the
    /// placements in rooms of the article selected there (OrderOIRWin).
    /// </summary>
    public OrderOccurrenceSplitWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        // A 1-by-2 layout gives two stacked panes, matching the pane numbers 1 and 2 used below.
        this.Layout = new Dimension(1, 2);
        this.oArticleWin = new OrderAOWin(new __Usual(this), new __Usual(oProject), null);
        this.oOccurrenceWin = new OrderOIRWin(new __Usual(this), new __Usual(oProject), null);
        this.SetPaneClient(oArticleWin, 1);
        this.SetPaneClient(oOccurrenceWin, 2);
    }

    public override bool Load(LevelItem oLI, bool lForceReload)
    {
        ((OrderOIRWin)this.oOccurrenceWin).Order = (Order) oLI;
        return base.Load(oLI, lForceReload);
    }
}
/// <summary>
/// Room placements of one offered article within the current order, with a context menu to open,
/// edit, move or delete a placement. Editing and moving are refused while the order is locked.
/// </summary>
public class OrderOIRWin : PurchaseOccurrenceInRoomWindow
{
    protected Order oOrder;

    /// <summary>
    /// OrderOIRWin(oOwner, oProject, oListType): the rooms an offered article of the order is placed
    /// in, with the quantity ordered, agreed and received and the owner in each room.
    /// </summary>
    public OrderOIRWin(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType) : base(oOwner, oProject, oListType)
    {
        var symRoom = new __Symbol("ROOM");
        // Seven parallel columns; field, name, width and type arrays must stay the same length and
        // order for BuildListView.
        aListViewColumFields = new __Array(new __Usual[] {
            new __Array(new __Usual[] { 2, symRoom, "RoomFunctionNumber" }), new __Array(new __Usual[] { 2, symRoom, "Name" }),
            "EquipmentListName", "Quantity", "QuantityInAgreement", "QuantityInConsignation", "Owner" });
        aListViewColumNames = new __Array(new __Usual[] {
            Languages.Language.GetLang("LANG_ROOM_FUNC_NO") + ":", Languages.Language.GetLang("LANG_NAME") + ":", Languages.Language.GetLang("LANG_EQUIPMENT_LIST") + ":",
            Languages.Language.GetLang("LANG_ORDERED_QUANTITY") + ":", Languages.Language.GetLang("LANG_AGREEMENT") + ":",
            Languages.Language.GetLang("LANG_QUANTITY_RECEIVED") + ":", Languages.Language.GetLang("LANG_OWNER") + ":" });
        aListViewColumWidth = new __Array(new __Usual[] { 10, 20, 12, 9, 9, 9, 8 });
        aListViewColumType = new __Array(new __Usual[] { "", "", "", "I", "I", "I", "" });
        BuildListView();
        // The context menu is built after BuildListView so it can be attached to the finished list
        // view; its default entry is the first command in the array.
        ContextMenu oContextMenu = new ContextMenu(new __Array(new __Usual[] { 1246, 1151, 1076, -1, 1202, 1203, 1238, 1142 }), new __Usual(this.oProject), 4, 1);
        oContextMenu.SetDefault(1246u);
        oListView.ContextMenu = new __Usual(oContextMenu);
    }

    public virtual Order Order
    {
        set
        {
            this.oOrder = value;
        }
    }

    public virtual void ChangeRoomPlacement(params __Usual[] a)
    {
        // The lock check comes before any selection or dialog, so a locked order shows only the
        // information box.
        if (oOrder.Locked)
        {
            Library_XSharp.Functions.InformationBox(
                Languages.Language.GetLang("LANG_ORDER_IS_LOCKED"),
                Languages.Language.GetLang("LANG_ORDER_IS_LOCKED_DESC"),
                this);
            return;
        }

        RoomChooseDialog oWin;
        OrderOccurrence oOccurrence;
        Room oRoom;
        oOccurrence = (OrderOccurrence)GetSelectedDBRecord();
        if (Functions.Empty(oOccurrence))
        {
            return;
        }

        // The room dialog is modal; the normal cursor is shown while the user picks, the wait
        // cursor returns afterwards, and the normal cursor is restored at the end on every path
        // that reached the dialog.
        oWin = new RoomChooseDialog((Window)__Usual.ToObject(this.Owner), oProject, false);
        oWin.Caption = Languages.Language.GetLang("LANG_CHOOSE_ROOM_FOR_NEW_PLACEMENT");
        Library_XSharp.Functions.ShowNormalCursor();
        oWin.Show(3);
        Library_XSharp.Functions.ShowWaitCursor();

        // Only a dialog result of 1 with a chosen room leads to the confirmation prompt that names
        // the target room by its function number.
        if (__Usual.__InexactEquals(oWin.Result, 1))
        {
            oRoom = (Room)oWin.ChoosenItem;
            if (!Functions.Empty(oRoom))
            {
                if (Library_XSharp.Functions.YesNoBox(
                    "",
                    Languages.Language.GetLang("LANG_CONFIRM_MOVE_ROOM_OCCURRENCE") + oRoom.RoomFunctionNumber + "\r\n\r\n" + Languages.Language.GetLang("LANG_CONFIRM_CONTINUE"),
                    this))
                {
                    // Moving changes only the occurrence's RoomId; Save writes it and Refresh
                    // reloads the list to show the new room.
                    oOccurrence.RoomId = oRoom.ID;
                    oOccurrence.Save();
                    Refresh();
                }
            }
        }
        Library_XSharp.Functions.ShowNormalCursor();
    }
    public override void Delete(params __Usual[] a)
    {
        // Deletion proceeds only for full access, the users _Delete serves. Any other level returns
        // without a message.
        if (oProject.User.TenderRights == Domain.PermissionLevel.FullAccess)
        {
            // The lock is checked only after the rights test, so a user without full access gets
            // no lock message either.
            if (oOrder.Locked)
            {
                Library_XSharp.Functions.InformationBox(
                    Languages.Language.GetLang("LANG_ORDER_IS_LOCKED"),
                    Languages.Language.GetLang("LANG_ORDER_IS_LOCKED_DESC"),
                    this);
                return;
            }

            base.Delete();
        }
    }

    public override void DoOpen(DBRecord oItem)
    {
        // Only users whose tender rights are at or below Write open the editor. Properties works
        // on the selected record rather than oItem, so DoOpen(null) from the menu command edits
        // the current selection.
        if (oProject.User.TenderRights <= Domain.PermissionLevel.Write)
        {
            this.Properties(oItem);
        }
    }

    public virtual void DoOpenMenuCommand(params __Usual[] a)
    {
        this.DoOpen(null);
    }

    public override __Array GetOccurrenceObjectsFromItem(DBItem oItem)
    {
        // Items that are not offered articles produce console output and an empty array instead of
        // an exception.
        if (!Functions.IsInstanceOf(oItem, f._offeredarticle))
        {
            Functions.QOut((__Usual)("TenderGroupOIRWin:GetOccurrenceObjectsFromItem() item is not a tenderarticle"));
            Functions.QOut(oItem);
            return new __Array(new __Usual[0]);
        }

        var oArticle = (OfferedArticle)oItem;
        {
            if (!Functions.Empty(oOrder))
            {
                // Addition orders read their occurrences through AdditionOrderOccurrences and
                // other orders through OrderOccurrences. Both are filtered by the order ID and its
                // agreement ID, and there is no order before Load has set one, which yields an
                // empty array.
                if (Functions.IsInstanceOf(oOrder, f._additionorder))
                {
                    return oArticle.AdditionOrderOccurrences(oOrder.ID, oOrder.AgreementId);
                }

                return oArticle.OrderOccurrences(oOrder.ID, oOrder.AgreementId);
            }

            return new __Array(new __Usual[0]);
        }
    }

    public override __Usual MenuInit(params __Usual[] a)
    {
        var oMenuInitEvent = (a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL;
        _Menu oMenu;
        if (!Functions.Empty(oMenuInitEvent))
        {
            oMenu = (_Menu)__Usual.ToObject(Functions.IVarGet(__Usual.ToObject(oMenuInitEvent), "Menu"));
            if (!Functions.Empty(oMenu))
            {
                // Command 1076 is enabled only when the selected purchase occurrence has a
                // ListType; if the selection is not a PurchaseOccurrence, its state is left as it
                // was.
                if (Functions.IsInstanceOfUsual(this.GetSelectedDBRecord(), f._purchaseoccurrence))
                {
                    if (Functions.Empty(((PurchaseOccurrence)this.GetSelectedDBRecord()).ListType))
                    {
                        oMenu.DisableItem(1076);
                    }
                    else
                    {
                        oMenu.EnableItem(1076);
                    }
                }

                // Command 1151 needs at least one selected row, while 1202 and 1203 need exactly
                // one; selecting two rows, for example, enables 1151 and disables both of the
                // others.
                if (this.SelectedCount == 0)
                {
                    oMenu.DisableItem(1151);
                }
                else
                {
                    oMenu.EnableItem(1151);
                }

                if (this.SelectedCount == 1)
                {
                    oMenu.EnableItem(1202);
                    oMenu.EnableItem(1203);
                }
                else
                {
                    oMenu.DisableItem(1202);
                    oMenu.DisableItem(1203);
                }
            }
        }

        return __Usual._NIL;
    }

    public virtual void PropertiesMenuCommand(params __Usual[] a)
    {
        this.Properties(null);
    }

    public override DBRecord Properties(DBRecord oItem)
    {
        if (oOrder.Locked)
        {
            Library_XSharp.Functions.InformationBox(
                   Languages.Language.GetLang("LANG_ORDER_IS_LOCKED"),
                   Languages.Language.GetLang("LANG_ORDER_IS_LOCKED_DESC"),
                   this);
            return null;
        }

        DynamicGUIDialog oWin;
        OrderOccurrence oOccurrence;
        { 
            oOccurrence = (OrderOccurrence)GetSelectedDBRecord();
            if (Functions.Empty(oOccurrence))
            {
                return null;
            }

            __Array aRes;
            var lHasToLoop = true;
            var oldQuantity = oOccurrence.Quantity;
            // The edit dialog is rebuilt and shown again until the input passes ValidataData or
            // the user cancels. Entering -2 shows the error and reopens the dialog, still showing
            // the record's current values.
            while (lHasToLoop)
            {
                var oDynGui = new DynamicGUIDrawer();
                GUIElement oElement;
                oElement = new GUIElementNumeric(9, 0);
                oElement.DefaultVal = oOccurrence.Quantity;
                oDynGui.Add(Languages.Language.GetLang("LANG_QUANTITY"), oElement);

                oElement = new GUIElementComboBox(oProject.ArticleOwner, 5);
                oElement.DefaultVal = oOccurrence.Owner;
                oDynGui.Add(Languages.Language.GetLang("LANG_OWNER"), oElement);

                oWin = new DynamicGUIDialog(this, 1, Languages.Language.GetLang("LANG_EDIT"), oDynGui);
                oWin.Show();

                if (oWin.Result == 1)
                {
                    aRes = oWin.Values;
                    if (this.ValidataData(aRes))
                    {
                        // The values come back in the order the elements were added: index 0 is
                        // the quantity and index 1 is the owner.
                        oOccurrence.Quantity = (int)aRes[0];
                        oOccurrence.Owner = (string)aRes[1];

                        // If Save fails, the quantity is put back to its value from before the
                        // edit; the row is refreshed with _UpdateItem either way.
                        if (!oOccurrence.Save())
                        {
                            oOccurrence.Quantity = oldQuantity;
                        }

                        this._UpdateItem(oOccurrence, f._update);
                        lHasToLoop = false;
                    }
                }
                else
                {
                    lHasToLoop = false;
                }
            }
        }


        return oOccurrence;
    }

    public virtual bool ValidataData(__Array aRes)
    {
        // Only negative quantities are rejected, so 0 passes as a valid quantity.
        if (aRes[0] < 0)
        {
            Library_XSharp.Functions.InformationBox(Languages.Language.GetLang("LANG_ERROR"), Languages.Language.GetLang("LANG_ERROR_QUANTITY_MUST_BE_POSITIVE"), this);
            return false;
        }

        return true;
    }
}

/// <summary>
/// Detail window whose Load reports success without loading anything.
/// </summary>
public class NotImplementedWindow : DBItemDetailWindow
{
    public override bool Load(DBRecord oItem, bool lForceReload)
    {
        return true;
    }
}

public partial class PurchaseDetailDynamicWindow : DBItemDetailWindow
{
    /// <summary>
    /// lHasChanged is cleared only after a successful base load, so Save writes back only after
    /// changes made since then. A failed base Save keeps the flag set, so the next Save tries
    /// again.
    /// </summary>
    public override bool Load(DBRecord oItem, bool lForceReload)
    {
        if (!(base.Load(oItem, lForceReload)))
        {
            return false;
        }

        this.lHasChanged = false;
        return true;
    }

    public override bool Save(params __Usual[] a)
    {
        if (lHasChanged)
        {
            if (!(base.Save()))
            {
                return false;
            }

            this.lHasChanged = false;
        }

        return true;
    }
}
/// <summary>
/// Split window that exports whichever of its first two panes is a ListWindowCommon, checking pane
/// 1 first.
/// </summary>
public class PurchaseExportSplitWindow : FixedSplitWindow, IExport2Excel, IExport2Word
{
    public PurchaseExportSplitWindow()
    {
    }

    public PurchaseExportSplitWindow(object oOwner) : base(oOwner)
    {
    }

    /// <summary>
    /// Each step stops with false before the writer is shown, so a failed Start or failed export
    /// never displays the workbook.
    /// </summary>
    public virtual bool Export2Excel()
    {
        ExcelWriter oWriter;
        oWriter = new ExcelWriter();
        if (!(oWriter.Start()))
        {
            return false;
        }

        if (!(this.DoExport2Excel(oWriter, 14)))
        {
            return false;
        }

        oWriter.Show();
        return true;
    }

    public virtual bool DoExport2Excel (ExcelListWriter oWriter, int nHeaderStyle)
    {
        ListWindowCommon oWin = null;
        if (Functions.IsInstanceOfUsual(this.GetPaneClient(1), f._listwindowcommon))
        {
            oWin = (ListWindowCommon)__Usual.ToObject(this.GetPaneClient(1));
        }
        else if (Functions.IsInstanceOfUsual(this.GetPaneClient(2), f._listwindowcommon))
        {
            oWin = (ListWindowCommon)__Usual.ToObject(this.GetPaneClient(2));
        }
        else
        {
            Library_XSharp.Functions.DebugOutput(new __Usual[] { "ERROR, either pane 1 or 2 is of type ListWindow - not exporting" });
        }

        // With no list pane the result is still true, so Export2Excel shows the started workbook
        // without rows.
        if (
            Functions.Empty(oWin)
            || (oWin.DoExport2Excel(oWriter, 14)))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public virtual bool Export2Word()
    {
        WordWriter oWriter;
        oWriter = new WordWriter();
        if (!(oWriter.Start()))
        {
            return false;
        }

        // The Word path mirrors the Excel one: start the writer, export the list pane, and show
        // the document only when both succeed.
        if (!(this.DoExport2Word(oWriter, -3)))
        {
            return false;
        }

        oWriter.Show();
        return true;
    }

    public virtual bool DoExport2Word(WordListWriter oWriter, int nHeaderStyle)
    {
        ListWindowCommon oWin = null;
        if (Functions.IsInstanceOfUsual(this.GetPaneClient(1), f._listwindowcommon))
        {
            oWin = (ListWindowCommon)__Usual.ToObject(this.GetPaneClient(1));
        }
        else if (Functions.IsInstanceOfUsual(this.GetPaneClient(2), f._listwindowcommon))
        {
            oWin = (ListWindowCommon)__Usual.ToObject(this.GetPaneClient(2));
        }
        else
        {
            Library_XSharp.Functions.DebugOutput(new __Usual[] { "ERROR, either pane 1 or 2 is of type ListWindow - not exporting" });
        }

        // As with Excel, a missing list pane counts as success, and only a failing pane export
        // returns false.
        if (
            Functions.Empty(oWin)
            || (oWin.DoExport2Word(oWriter, -3)))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
/// <summary>
/// Base for split windows that pair an article list (oArticleWin) with an occurrence list
/// (oOccurrenceWin) for one LevelItem, kept in oItem so Reload can load it again.
/// </summary>
public class PurchaseOccurrenceSplitWindow : PurchaseExportSplitWindow
{
    protected PurchaseArticleOccurrenceWindow oArticleWin;
    protected PurchaseOccurrenceInRoomWindow oOccurrenceWin;
    protected Project oProject;
    protected LevelItem oItem;
    protected Window oRealOwner;

    public PurchaseOccurrenceSplitWindow()
    {
    }

    /// <summary>
    /// PurchaseOccurrenceSplitWindow(oOwner, oProject): the subclass puts its article list
    /// (oArticleWin) and occurrence list (oOccurrenceWin) in the panes.
    /// </summary>
    public PurchaseOccurrenceSplitWindow(object oOwner, Project oProject) : base(oOwner)
    {
        this.oProject = oProject;
    }

    public virtual void AggregatedOccurrenceChanged(Occurrence oO)
    {
        // An empty occurrence clears the occurrence pane with a forced reload. An occurrence whose
        // Item is empty leaves the pane as it was; any other item loads the pane unforced.
        if (!Functions.Empty(oOccurrenceWin))
        {
            if (Functions.Empty(oO))
            {
                this.oOccurrenceWin.Load(null, true);
            }
            else
            {
                DBItem oItem;
                oItem = oO.Item;
                if (Functions.Empty(oItem))
                {
                    return;
                }

                this.oOccurrenceWin.Load(oItem, false);
            }
        }
    }

    public override __Usual Destroy(params __Usual[] a)
    {
        // Both child panes are destroyed before the split window itself.
        if (!Functions.Empty(this.oOccurrenceWin))
        {
            oOccurrenceWin.Destroy();
        }

        if (!Functions.Empty(this.oArticleWin))
        {
            oArticleWin.Destroy();
        }

        base.Destroy();
        return __Usual._NIL;
    }

    public virtual bool Load(LevelItem oLI, bool lForceReload)
    {
        // Loading the same item again is skipped unless it is forced; Reload always forces.
        if (!Functions.Empty(oItem) && !lForceReload && object.ReferenceEquals(oItem, oLI))
        {
            return true;
        }

        oItem = oLI;
        // The occurrence pane is cleared only after the article pane has loaded; if the article
        // load fails, the occurrence pane keeps its old content and false is returned.
        return oArticleWin.Load(oLI, lForceReload)
            && oOccurrenceWin.Load(null, lForceReload);
    }

    public virtual __Usual Notify(params __Usual[] a)
    {
        var sEvent = (a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL;
        return __Usual._NIL;
    }

    public virtual void Reload(params __Usual[] a)
    {
        this.Load(this.oItem, true);
    }
}
/// <summary>
/// Static entry point that opens the purchase view under a native owner window and keeps it in oWin
/// for Dispose.
/// </summary>
public class StartPurchaseViewWindow
{
    public static PurchaseViewWindow oWin;
    public static unsafe IntPtr Start (IntPtr ptrOwner)
    {
        // The window is bound to the project in ProjectBase.CurrentInstance; each Start replaces
        // the stored reference, so Dispose acts on the most recent window only.
        oWin = new PurchaseViewWindow((IntPtr)ptrOwner.ToPointer(), (Project)ProjectBase.CurrentInstance);
        oWin.Show();


        return oWin.Handle();
    }

    public static void Dispose ()
    {
        // Dispose expects Start to have been called; with oWin still null this call throws.
        oWin.Dispose();
    }
}
public partial class PurchaseTabWindow : DbItemTabWindow
{
    public PurchaseTabWindow()
    {
    }

    /// <summary>
    /// PurchaseTabWindow(oOwner, oProject): the tab window of one purchase item in the purchase
    /// view; the subclass appends its pages.
    /// </summary>
    public PurchaseTabWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
    }

    /// <summary>
    /// Tabs become read-only when the user's level is above nPermission. Group 4 checks tender
    /// rights and group 7 checks consignation rights; any other group leaves tabs editable. For
    /// example, tender rights 2 with nPermission 3 stay editable, while rights 4 would be
    /// read-only.
    /// </summary>
    public virtual void AppendDynamicTabs (string cPlacement, int nPermissionGroup, int nPermission)
    {
        bool lReadOnly = false;
        if (nPermissionGroup == 4)
        {
            if ((int)oProject.User.TenderRights <= nPermission)
            {
                lReadOnly = false;
            }
            else
            {
                lReadOnly = true;
            }
        }
        else if (nPermissionGroup == 7)
        {
            if ((int)oProject.User.ConsignationRights <= nPermission)
            {
                lReadOnly = false;
            }
            else
            {
                lReadOnly = true;
            }
        }
        
        DynamicFlagWindow oWin;
        Domain.DynGui.FlagCache oFlag;
        __Symbol uId;
        IList<Domain.DynGui.FlagCache> aDynGUITabs;
        int nCounter;
        Domain.DynGui.WindowCache oWC = oProject.TenderWindowCache;

        // Without a tender window cache, no dynamic tabs are added.
        if (Functions.Empty(oWC))
        {
            return;
        }
        aDynGUITabs = oWC.GetFlagsWithPlacement(cPlacement);

        int count = aDynGUITabs.Count;
        for (nCounter = 0; nCounter < count; ++nCounter)
        {
            oFlag = aDynGUITabs[nCounter];
            if (oFlag != null)
            {
                oWin = new DynamicFlagWindow(this, this.oProject, oFlag);
                oWin.Size = new Dimension(600, 570);
                oWin.SetReadOnly(lReadOnly);

                // Each tab gets the symbol DynTab_ plus the flag number, for example DynTab_12 for
                // flag 12. Flags without a Position are appended, and the others are inserted at
                // their Position.
                uId = Functions.String2Symbol("DynTab_" + oFlag.FlagNo);
                if (Functions.Empty(oFlag.Position))
                {
                    oTabControl.AppendTab(uId, oFlag.Name, oWin, 0); 
                }
                else
                {
                    oTabControl.InsertTab(oFlag.Position, uId, oFlag.Name, oWin, 0);
                }

                
                // Controls and the Save button are added after the tab is placed; null entries in
                // the flag list are skipped.
                oWin.DrawControls();
                oWin.AppendButton(new HyperLabel(f._save, Languages.Language.GetLang("LANG_SAVE"), Languages.Language.GetLang("LANG_SAVE")), true);
            }
        }

    }

    public override bool Load(params __Usual[] a)
    {
        int _p = a != null ? a.Length : 0;
        var oItem = _p >= 1 ? a[0] : __Usual._NIL;
        var lForceReload = _p >= 2 ? a[1] : __Usual._NIL;

        // The item must be a non-empty DBItem whose own Load succeeds; otherwise false is returned
        // before the base window loads.
        this.oItem = (DBItem)__Usual.ToObject(oItem);
        if (Functions.Empty(this.oItem))
        {
            return false;
        }

        if (!(this.oItem.Load(null)))
        {
            return false;
        }

        var oRes = base.Load(oItem, lForceReload);
        // The heading is set to "TypeText: Label" even when base.Load returns false.
        oHeading.TextValue = Functions.IVarGet(__Usual.ToObject(oItem), "TypeText") + ": " + Functions.IVarGet(__Usual.ToObject(oItem), "Label");
        return oRes;
    }

    public virtual __Usual Notify(params __Usual[] a)
    {
        int _p = a != null ? a.Length : 0;
        var sEvent = _p >= 1 ? a[0] : __Usual._NIL;
        var oItem = _p >= 2 ? a[1] : __Usual._NIL;

        // The event is passed to the owner only when the owner has a Notify method. Afterwards the
        // heading is refreshed whenever the event carries a LevelItem.
        if (Functions.IsMethod(__Usual.ToObject(this.Owner), f._notify))
        {
            Functions.Send(this.Owner, f._notify, sEvent, oItem);
        }

        if (!Functions.Empty(oItem) && Functions.IsInstanceOf(__Usual.ToObject(oItem), f._levelitem))
        {
            var oLI = (LevelItem)__Usual.ToObject(oItem);
            this.oHeading.TextValue = oLI.TypeText + ": " + oLI.Label;
        }
      
        return __Usual._NIL;
    }
}
