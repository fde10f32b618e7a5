/*
 * Shows a project's purchase tree in pane 1 and, in pane 2, the tab window for the tree item that
 * is selected. It also moves records onto tree items by drag and drop. LevelItemChanged picks the
 * tab window that fits the selected item, creates it once, and loads it, after the previous window
 * has been asked to close. A drag starts when a list window calls StartDrag. MouseDrag then
 * follows the cursor and highlights the tree node under it, and MouseButtonUp moves the selected
 * records onto that node and clears the drag state. QueryClose lets the tab window refuse the
 * close before the owner is told the view is no longer active.
 */
using System;
using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using Languages;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix
{
    public class PurchaseViewWindow : FixedSplitWindow
    {
        protected Project oProject;
        protected PurchaseTreeWindow oPurchaseTreeWindow;
        protected TenderGroupTabWindow oTenderGroupTabWindow;
        protected TenderSubGroupTabWindow oTenderSubGroupTabWindow;
        protected TenderGroupTopLevelTabWindow oTenderGroupTopLevelTabWindow;
        protected PurchaseTabWindow oTenderTabWindow;
        protected OfferTabWindow oOfferTabWindow;
        protected AgreementTabWindow oAgreementTabWindow;
        protected OrderTabWindow oOrderTabWindow;
        protected AdditionOrderTabWindow oAdditionOrderTabWindow;
        protected TopPurchaseTabWindow oTopPurchaseWin;
        /// <summary>
        /// Set only by StartDrag and reset by MouseButtonUp; while it is empty, MouseDrag and
        /// MouseButtonUp skip all drag handling.
        /// </summary>
        protected DBRecordListWindow oDragWindow;
        /// <summary>
        /// True from StartDrag until the first MouseDrag, which then leaves and re-enters the drag
        /// image at the cursor.
        /// </summary>
        protected bool lDragFirst;

        /// <summary>
        /// PurchaseViewWindow(oOwner, oProject): the purchase tree of the project in pane 1; pane 2
        /// gets the tab window of the item selected in it.
        /// </summary>
        public PurchaseViewWindow(IntPtr oOwner, Project oProject) : base(oOwner, true, false)
        {
            this.oProject = oProject;
            this.Caption = Language.GetLang("LANG_PURCHASE");
            this.Layout = new Dimension(2, 1);
            this.Menu = new _Menu(new __Usual(oProject), 4);
            // The tree is built before it is placed in pane 1; pane 2 stays empty until
            // LevelItemChanged fills it.
            oPurchaseTreeWindow = new PurchaseTreeWindow(this, oProject);
            oPurchaseTreeWindow.BuildPurchaseTree();
            this.SetPaneClient(oPurchaseTreeWindow, 1);
        }

        public virtual void LevelItemChanged(LevelItem oLI, TreeViewItem oOldTVI, TreeViewItem oNewTVI)
        {
            PurchaseTabWindow i;
            TenderGroup oTenderGroup;
            PurchaseTabWindow l;

            ShowWaitCursor();

            // Pane 2 holds the tab window of the previously selected item, or nothing on the first
            // selection.
            i = (PurchaseTabWindow)__Usual.ToObject(GetPaneClient(2));

            // Daten speichern?
            if (!Empty((object)i) && !Empty((object)oOldTVI))
            {
                // The result of QueryClose is not checked here, so the switch below goes on
                // whatever the window answers.
                i.QueryClose();
            }

            if (!Empty((object)i))
            {
                // The node being left is refreshed whenever a tab window is shown, even when
                // oOldTVI is empty.
                oPurchaseTreeWindow.UpdateTreeViewItem(oOldTVI);
            }

            if (IsInstanceOf(oLI, "TenderGroup"))
            {
                oTenderGroup = (TenderGroup)oLI;
                // Types 2 and 4 each have their own tab window; every other group type uses the
                // top-level group window.
                if (oTenderGroup.Type == 2)
                {
                    // Each tab window is created on first need and kept in its field, so later
                    // selections of the same kind reuse and reload it.
                    if (Empty((object)oTenderGroupTabWindow))
                    {
                        oTenderGroupTabWindow = new TenderGroupTabWindow(this, oProject);
                    }
                    l = oTenderGroupTabWindow;
                }
                else if (oTenderGroup.Type == 4)
                {
                    if (Empty((object)oTenderSubGroupTabWindow))
                    {
                        oTenderSubGroupTabWindow = new TenderSubGroupTabWindow(this, oProject);
                    }
                    l = oTenderSubGroupTabWindow;
                }
                else
                {
                    if (Empty((object)oTenderGroupTopLevelTabWindow))
                    {
                        oTenderGroupTopLevelTabWindow = new TenderGroupTopLevelTabWindow(this, oProject);
                    }
                    l = oTenderGroupTopLevelTabWindow;
                }
            }
            else if (IsInstanceOf(oLI, "Tender"))
            {
                if (Empty((object)oTenderTabWindow))
                {
                    oTenderTabWindow = new TenderTabWindow(this, oProject);
                }
                l = oTenderTabWindow;
            }
            else if (IsInstanceOf(oLI, "Offer"))
            {
                if (Empty((object)oOfferTabWindow))
                {
                    oOfferTabWindow = new OfferTabWindow(this, oProject);
                }
                l = oOfferTabWindow;
            }
            else if (IsInstanceOf(oLI, "Agreement"))
            {
                if (Empty((object)oAgreementTabWindow))
                {
                    oAgreementTabWindow = new AgreementTabWindow(this, oProject);
                }
                l = oAgreementTabWindow;
            }
            else if (IsInstanceOf(oLI, "AdditionOrder"))
            {
                if (Empty((object)oAdditionOrderTabWindow))
                {
                    oAdditionOrderTabWindow = new AdditionOrderTabWindow(this, oProject);
                }
                l = oAdditionOrderTabWindow;
            }
            else if (IsInstanceOf(oLI, "Order"))
            {
                if (Empty((object)oOrderTabWindow))
                {
                    oOrderTabWindow = new OrderTabWindow(this, oProject);
                }
                l = oOrderTabWindow;
            }
            else
            {
                if (Empty((object)oTopPurchaseWin))
                {
                    oTopPurchaseWin = new TopPurchaseTabWindow(this, oProject);
                }
                l = oTopPurchaseWin;
            }

            if (!Empty((object)l))
            {
                // Load is always forced; when it fails, the data-deleted error is shown and pane 2
                // keeps its previous window.
                if (!l.Load(oLI, true))
                {
                    ErrorMsgBox(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_DATA_DELETED"), this);
                }
                else if (l != i)
                {
                    SetPaneClient(l, 2);
                    l.Show();
                }

                // Den Focus im TreeView behalten
                oPurchaseTreeWindow.SetFocus();
            }

            ShowNormalCursor();
        }

        public override __Usual MenuCommand(params __Usual[] args)
        {
            __Usual uEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
            PurchaseTabWindow oAnyTabWin;

            // The base handler runs first, then the item ID picks the action; tab actions need a
            // tab window in pane 2, tree focus does not.
            base.MenuCommand(uEvent);

            oAnyTabWin = (PurchaseTabWindow)__Usual.ToObject(GetPaneClient(2));

            if (IVarGet(__Usual.ToObject(uEvent), "ItemID") == 1123 && !Empty((object)oAnyTabWin))
            {
                // SelectNextTab gets true for 1123 and false for 1124.
                oAnyTabWin.SelectNextTab(true);
            }
            else if (IVarGet(__Usual.ToObject(uEvent), "ItemID") == 1124 && !Empty((object)oAnyTabWin))
            {
                oAnyTabWin.SelectNextTab(false);
            }
            else if (IVarGet(__Usual.ToObject(uEvent), "ItemID") == 1092) // TreeView -> Shift F3
            {
                oPurchaseTreeWindow.TreeView.SetFocus();
            }
            else if (IVarGet(__Usual.ToObject(uEvent), "ItemID") == 1091 && !Empty((object)oAnyTabWin)) // TabControl -> Shift F2
            {
                oAnyTabWin.TabControl.SetFocus();
            }
            return __Usual._NIL;
        }

        public override __Usual MouseButtonUp(params __Usual[] args)
        {
            __Usual oEvt = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
            __Usual uRet;
            __Array oRows;          // markierte Zeilen im Browser
            bool lTest;
            uint i, n;
            TreeView oTreeView;
            TreeViewItem oTreeNode;

            uRet = base.MouseButtonUp(oEvt);

            // Drag & Drop ?
            if (Empty((object)oPurchaseTreeWindow) || Empty((object)oDragWindow))
            {
                // Without a drag in progress, the release is left to the base handler alone.
                return uRet;
            }

            if (oDragImageList != null)
            {
                // The drag image is ended before any record is moved.
                oDragImageList.EndDrag();
            }

            oTreeView = oPurchaseTreeWindow.TreeView;
            // The node under the release position is the drop target; releasing outside any node
            // skips the move but still runs the cleanup below.
            oTreeNode = (TreeViewItem)__Usual.ToObject(oTreeView.GetItemAtPosition(IVarGet(__Usual.ToObject(oEvt), "Position")));
            if (!Empty((object)oTreeNode))
            {
                oRows = oDragWindow.GetSelectedDBRecords();             // selected rows
                n = ALen(oRows);
                // A move needs a target node whose value is a LevelItem and at least one selected
                // row.
                if (IsInstanceOfUsual(oTreeNode.Value, "LevelItem") && n > 0)
                {
                    ProgressBarDialog oProgressBar;
                    oProgressBar = new ProgressBarDialog(this);
                    oProgressBar.Range = new VO.Range(0, n);
                    oProgressBar.Caption = Language.GetLang("LANG_MOVING");
                    oProgressBar.Show(3);

                    LevelItem oLI;
                    DBRecord oDBR;

                    oLI = (LevelItem)__Usual.ToObject(oTreeNode.Value);
                    // i counts from 1 for the progress position and reads oRows at i-1; with three
                    // rows the bar shows 1, 2, 3 over a range of 0 to 3.
                    for (i = 1; i <= n; i++)
                    {
                        // den DBRecord auslesen
                        oDBR = (DBRecord)__Usual.ToObject(oRows[(int)i - 1]);
                        // Progress anzeigen
                        oProgressBar.Position = (int)i;
                        oProgressBar.AppendProgress(oDBR.Name); // Progress anzeigen

                        // The first failed MoveTo stops the loop; records moved before it stay
                        // moved and the rest are not tried.
                        lTest = oLI.MoveTo(oDBR);
                        if (!lTest)
                        {
                            break;
                        }
                    }

                    oProgressBar.EndDialog(1);

                    // und den Baum aktualisieren
                    oPurchaseTreeWindow.TreeView.SelectItem(oTreeNode);
                }
            }
            // This cleanup runs on every release that passed the guard: the drop highlight is
            // removed, mouse capture is released, and clearing oDragWindow ends the drag for later
            // mouse events.
            oPurchaseTreeWindow.TreeView.SelectItem(__Usual._NIL, String2Symbol("DropHighlight"), false);
            VOWin32APILibrary.Functions.ReleaseCapture();
            oDragWindow = null;

            return uRet;
        }

        public override __Usual MouseDrag(params __Usual[] args)
        {
            __Usual oEvt = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
            __Usual uRet;
            TreeView oTreeView;
            TreeViewItem oTreeNode;

            // Drag & Drop ?
            if (Empty((object)oPurchaseTreeWindow) || Empty((object)oDragWindow))
            {
                // With no drag in progress, the event goes only to the base handler.
                return base.MouseDrag(oEvt);
            }

            // welches ImageList wird gezeigt?
            oDragImageList = (ImageList)__Usual.ToObject(oDragWindow.DragImageList);

            // The image list is read from the source window on every move, before any drag image
            // call.
            if (!IsNil(DragImageList))
            {
                // Drag & Drop
                if (lDragFirst)
                {
                    Send(DragImageList, "DragLeave");
                    Send(DragImageList, "DragEnter", IVarGet(__Usual.ToObject(oEvt), "Position"), this);
                    lDragFirst = false;
                }
                oDragImageList.DragMove(IVarGet(__Usual.ToObject(oEvt), "Position"), this);
            }

            oTreeView = oPurchaseTreeWindow.TreeView;
            oTreeNode = (TreeViewItem)__Usual.ToObject(oTreeView.GetItemAtPosition(IVarGet(__Usual.ToObject(oEvt), "Position")));
            if (oTreeNode != null)
            {
                // (de-) Markieren
                Send(DragImageList, "DragLeave");
                // Between DragLeave and DragEnter the hovered node is expanded, scrolled into view
                // and given the drop highlight that MouseButtonUp removes.
                oPurchaseTreeWindow.TreeView.Expand(oTreeNode.NameSym);
                oPurchaseTreeWindow.TreeView.EnsureVisible(oTreeNode.NameSym);
                oPurchaseTreeWindow.TreeView.SelectItem(oTreeNode.NameSym, String2Symbol("DropHighlight"), true);
                Send(DragImageList, "DragEnter", IVarGet(__Usual.ToObject(oEvt), "Position"), this);
            }

            uRet = base.MouseDrag(oEvt);

            return uRet;
        }

        public virtual __Usual Notify(params __Usual[] args)
        {
            // Only the second argument is read; an item that is not a LevelItem makes
            // UpdateTreeViewItem get null.
            __Usual oItem = args != null && args.Length >= 2 ? args[1] : __Usual._NIL;

            if (IsInstanceOfUsual(oItem, "LevelItem"))
            {
                var oLI = (LevelItem)__Usual.ToObject(oItem);
                // The tree item is found by the symbol made from the item's StrId, so a node name
                // has to match it.
                var oTreeItem = (TreeViewItem)__Usual.ToObject(oPurchaseTreeWindow.TreeView.GetItemAttributes(String2Symbol(oLI.StrId)));

                oPurchaseTreeWindow.UpdateTreeViewItem(oTreeItem);
            }
            else
            {
                oPurchaseTreeWindow.UpdateTreeViewItem(null);
            }

            return __Usual._NIL;
        }

        public override __Usual QueryClose(params __Usual[] args)
        {
            __Usual oEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
            PurchaseTabWindow oTabWindow;

            oTabWindow = (PurchaseTabWindow)__Usual.ToObject(GetPaneClient(2));
            // A tab window in pane 2 can veto the close; then false is returned and the owner's
            // flag is left unchanged.
            if (!Empty((object)oTabWindow) && !(bool)oTabWindow.QueryClose(oEvent))
            {
                return false;
            }

            // Deactivate pending updates:
            // There was a crash in Notify() otherwise
            IVarPut(__Usual.ToObject(Owner), "PurchaseViewIsActive", false);

            return true;
        }

        public override __Usual Show(params __Usual[] args)
        {
            base.Show();

            // Set focus to the TreeView
            oPurchaseTreeWindow.SetFocus();

            return __Usual._NIL;
        }

        public virtual __Usual StartDrag(params __Usual[] args)
        {
            __Usual oWin = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;

            // Only a TenderGroupAOWin can start a drag; returning this accepts it, and NIL refuses
            // it and leaves the drag state as it was.
            if (IsInstanceOfUsual(oWin, "TenderGroupAOWin"))
            {
                lDragFirst = true;
                oDragWindow = (DBRecordListWindow)__Usual.ToObject(oWin);
                return this;
            }
            return __Usual._NIL;
        }
    }
}
