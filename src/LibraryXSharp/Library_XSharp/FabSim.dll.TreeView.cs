/*
 * Extends the VO tree view with key forwarding, subtree expand and collapse, and drag and drop
 * between items. Dispatch looks at each window message. Certain keys go to the window passed at
 * construction (IRQ) and to the Owner's optional handlers. Mouse messages drive a drag that starts
 * from a right-button press, follows left-button moves over a target and ends on left-button
 * release with Irq_TVDrop. cExpand and cCollapse walk aTreeItems, whose rows start with an item
 * symbol, and SetItemValue updates aValues. Each handler is called only after IsMethod finds it.
 */
using System;
using XSharp;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;

namespace Library_XSharp
{
    // TreeView with Drag&Drop
    public class Explorer_TreeView : VO.TreeView
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_GETDLGCODE = 0x0087;
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int MK_LBUTTON = 0x0001;
        private const int VK_RETURN = 13;
        private const int VK_ESCAPE = 27;
        private const int VK_INSERT = 45;

        /// <summary>
        /// Kept apart from Owner: IRQ, Irq_TVDrop and Pointer go to this object, while the On...
        /// handlers and TreeViewFocusChanged go to Owner.
        /// </summary>
        protected object _oOwner;
        /// <summary>
        /// Rows are read as arrays whose first column is an item's name symbol; cExpand and
        /// cCollapse rely on each item's descendants coming straight after it.
        /// </summary>
        protected __Array aTreeItems = new __Array();
        /// <summary>
        /// Rows pair a symbol in column 0 with a value in column 1; only SetItemValue writes to
        /// them here.
        /// </summary>
        protected __Array aValues = new __Array();

        /// <summary>
        /// The window that creates the tree gets its IRQ and Irq_TVDrop calls.
        /// </summary>
        public Explorer_TreeView(object oOwner, object nId, object oPoint, object oDimension)
            : base(oOwner, nId, oPoint, oDimension)
        {
            this._oOwner = oOwner;
        }
        /// <summary>
        /// Set by each right-button press, possibly to null when nothing is hit.
        /// </summary>
        protected VO.TreeViewItem _tvDragItem;
        protected VO.TreeViewItem _tvDropItem;
        /// <summary>
        /// True only while a valid drop target is highlighted; the left-button release acts only
        /// when it is set.
        /// </summary>
        protected bool _lDragging;
        /// <summary>
        /// False until CanDrag is set, and no mouse move starts a drag before then.
        /// </summary>
        protected bool _lCanDrag;

        public virtual bool CanDrag
        {
            get { return this._lCanDrag; }
            set { this._lCanDrag = value; }
        }

        public virtual __Usual TreeItems
        {
            get { return this.aTreeItems; }
        }

        public virtual __Usual Values
        {
            get { return this.aValues; }
        }

        private static __Usual IVar(__Usual oObject, string cName)
        {
            return RT.IVarGet(__Usual.ToObject(oObject), cName);
        }

        private static __Usual FirstColumn(__Usual uRow)
        {
            // The row is cast to IIndexer; index 0 is its first column.
            return ((IIndexer)__Usual.ToObject(uRow))[0];
        }

        private __Usual ParentSym(__Usual xItem)
        {
            __Usual oParent = this.GetParentItem(xItem);
            if (__Usual.__InexactEquals(oParent, new __Usual(null)))
            {
                // Root-level items have no parent and get the symbol "0", the same marker cExpand
                // and cCollapse use for their own parent.
                return RT.String2Symbol("0");
            }
            return IVar(oParent, "NameSym");
        }

        /// <summary>
        /// Returns the 1-based position of the first matching row, or 0 when none matches or the
        /// array is empty.
        /// </summary>
        private static int FindRow(__Array aRows, Func<__Usual, bool> match)
        {
            int nLen = (int)RT.ALen(aRows);
            for (int i = 1; i <= nLen; i++)
            {
                if (match(aRows[i - 1]))
                {
                    return i;
                }
            }
            return 0;
        }

        public virtual __Usual cCollapse(__Symbol xItem)
        {
            int nSel;
            __Symbol sParent;
            if (!__Usual.__InexactEquals(this.GetParentItem(xItem), new __Usual(null)))
            {
                sParent = (__Symbol)IVar(this.GetParentItem(xItem), "NameSym");
            }
            else
            {
                sParent = RT.String2Symbol("0");
            }
            this.Collapse(xItem);
            // The scan starts at the row after xItem; if xItem has no row, FindRow gives 0 and the
            // scan starts at row 1.
            nSel = FindRow(this.aTreeItems, x => __Usual.__InexactEquals(FirstColumn(x), xItem)) + 1;
            // Example: rows A, A1, A2, B, with A1 and A2 under A, and A and B at root level.
            // sParent is "0", so the scan starts at row 2, collapses A1 and A2, and stops at B,
            // whose parent is "0". It stops only at a row sharing xItem's parent, or at the end.
            while (nSel <= (int)RT.ALen(this.aTreeItems) && __Usual.__InexactNotEquals(sParent, ParentSym(FirstColumn(this.aTreeItems[nSel - 1]))))
            {
                this.Collapse(FirstColumn(this.aTreeItems[nSel - 1]));
                nSel++;
            }
            return __Usual._NIL;
        }

        public virtual __Usual cExpand(__Symbol xItem)
        {
            int nSel;
            __Symbol sParent;
            if (!__Usual.__InexactEquals(this.GetParentItem(xItem), new __Usual(null)))
            {
                sParent = (__Symbol)IVar(this.GetParentItem(xItem), "NameSym");
            }
            else
            {
                sParent = RT.String2Symbol("0");
            }
            this.Expand(xItem);
            // Same walk as cCollapse, expanding each following row until one shares xItem's
            // parent.
            nSel = FindRow(this.aTreeItems, x => __Usual.__InexactEquals(FirstColumn(x), xItem)) + 1;
            while (nSel <= (int)RT.ALen(this.aTreeItems) && __Usual.__InexactNotEquals(sParent, ParentSym(FirstColumn(this.aTreeItems[nSel - 1]))))
            {
                this.Expand(FirstColumn(this.aTreeItems[nSel - 1]));
                nSel++;
            }
            return __Usual._NIL;
        }

        public override __Usual Dispatch(params __Usual[] args)
        {
            __Usual oEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
            __Usual uMessage = IVar(oEvent, "Message");

            if (__Usual.__InexactEquals(uMessage, WM_KEYDOWN))
            {
                // Return, Escape and Insert go to the construction owner's IRQ with the key code
                // and the symbol TVDATEN.
                if (__Usual.__InexactEquals(IVar(oEvent, "wParam"), VK_RETURN) || __Usual.__InexactEquals(IVar(oEvent, "wParam"), VK_ESCAPE) || __Usual.__InexactEquals(IVar(oEvent, "wParam"), VK_INSERT))
                {
                    if (RT.IsMethod(this._oOwner, "IRQ"))
                    {
                        RT.Send(new __Usual(this._oOwner), "IRQ", IVar(oEvent, "wParam"), RT.String2Symbol("TVDATEN"));
                    }
                }
                // Separately from IRQ, Return goes to OnReturnKeyDown when Owner has it, and any
                // other key, or Return without that handler, goes to OnKeyDown; the message still
                // reaches base.Dispatch.
                if (IVar(oEvent, "wParam") == VK_RETURN && RT.IsMethod(__Usual.ToObject(this.Owner), "OnReturnKeyDown"))
                {
                    RT.Send(this.Owner, "OnReturnKeyDown", new __Usual(this));
                }
                else if (RT.IsMethod(__Usual.ToObject(this.Owner), "OnKeyDown"))
                {
                    RT.Send(this.Owner, "OnKeyDown", new __Usual(this), IVar(oEvent, "wParam"));
                }
            }
            else if (uMessage == WM_GETDLGCODE)
            {
                // For WM_GETDLGCODE, wParam Return with OnReturnKeyDown present runs it and
                // returns 1, skipping base.Dispatch.
                if (IVar(oEvent, "wParam") == VK_RETURN && RT.IsMethod(__Usual.ToObject(this.Owner), "OnReturnKeyDown"))
                {
                    RT.Send(this.Owner, "OnReturnKeyDown", new __Usual(this));
                    return 1;
                }
            }
            else if (uMessage == WM_KEYUP)
            {
                // A Return key-up handled by OnReturnKey returns 1 and skips the base; any other
                // key goes to OnKey and still reaches the base.
                if (IVar(oEvent, "wParam") == VK_RETURN && RT.IsMethod(__Usual.ToObject(this.Owner), "OnReturnKey"))
                {
                    RT.Send(this.Owner, "OnReturnKey", new __Usual(this));
                    return 1;
                }
                else if (RT.IsMethod(__Usual.ToObject(this.Owner), "OnKey"))
                {
                    RT.Send(this.Owner, "OnKey", new __Usual(this), IVar(oEvent, "wParam"));
                }
            }
            else if (__Usual.__InexactEquals(uMessage, WM_RBUTTONDOWN))
            {
                // x is the low word of lParam, and y is flipped as Size.Height minus the high
                // word: in a view 200 high, a high word of 30 gives y 170.
                this._tvDragItem = (VO.TreeViewItem)__Usual.ToObject(this.GetItemAtPosition(new __Usual(new VO.Point((__Usual)(int)Core.LoWord((uint)IVar(oEvent, "lParam")), IVar(this.Size, "Height") - (__Usual)(int)Core.HiWord((uint)IVar(oEvent, "lParam"))))));
                // An INFOROOT item is still stored as the drag item but is not selected.
                if (this._tvDragItem != null && __Usual.__InexactNotEquals(this._tvDragItem.NameSym, RT.String2Symbol("INFOROOT")))
                {
                    this.SelectItem(this._tvDragItem.NameSym);
                }
            }
            else if (uMessage == WM_MOUSEMOVE && __Usual.__InexactEquals(IVar(oEvent, "wParam"), MK_LBUTTON) && this._tvDragItem != null && this._lCanDrag)
            {
                this._tvDropItem = (VO.TreeViewItem)__Usual.ToObject(this.GetItemAtPosition(new __Usual(new VO.Point((__Usual)(int)Core.LoWord((uint)IVar(oEvent, "lParam")), IVar(this.Size, "Height") - (__Usual)(int)Core.HiWord((uint)IVar(oEvent, "lParam"))))));
                // A target counts only if something was hit, it is not the drag item and it is not
                // INFOROOT.
                if (this._tvDropItem != null && __Usual.__InexactNotEquals(this._tvDragItem.NameSym, this._tvDropItem.NameSym) && __Usual.__InexactNotEquals(this._tvDropItem.NameSym, RT.String2Symbol("INFOROOT")))
                {
                    // A bold drag item may be dropped only on a bold target; a non-bold one may go
                    // onto any counted target.
                    if (this._tvDragItem.Bold && this._tvDropItem.Bold || !this._tvDragItem.Bold)
                    {
                        this._lDragging = true;
                        this.Collapse(this._tvDragItem.NameSym);
                        this.SelectItem(this._tvDropItem.NameSym, RT.String2Symbol("DROPHIGHLIGHT"));
                    }
                    else
                    {
                        this._lDragging = false;
                        // An empty symbol with DROPHIGHLIGHT removes the drop highlight from any
                        // item.
                        this.SelectItem(default(__Symbol), RT.String2Symbol("DROPHIGHLIGHT"));
                    }
                }
                else
                {
                    this._lDragging = false;
                    this.SelectItem(default(__Symbol), RT.String2Symbol("DROPHIGHLIGHT"));
                }
            }
            else if (uMessage == WM_LBUTTONUP && this._lDragging)
            {
                // The owner's Pointer is set to VO.Pointer(6) before the drop is reported.
                RT.IVarPut(this._oOwner, "Pointer", new __Usual(new VO.Pointer(6)));
                this._lDragging = false;
                if (this._tvDropItem != null && RT.IsMethod(this._oOwner, "Irq_TVDrop"))
                {
                    // The drag item goes first and the target second.
                    RT.Send(new __Usual(this._oOwner), "Irq_TVDrop", new __Usual(this._tvDragItem), new __Usual(this._tvDropItem));
                }
            }
            // Every message except the two early returns above reaches the base handler.
            return base.Dispatch(oEvent);
        }

        public override __Usual FocusChange(params __Usual[] args)
        {
            __Usual oFCE = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
            if (RT.IsMethod(__Usual.ToObject(this.Owner), "TreeViewFocusChanged"))
            {
                // Owner gets this tree view and the focus event before the base handling.
                RT.Send(this.Owner, "TreeViewFocusChanged", new __Usual(this), oFCE);
            }
            return base.FocusChange(oFCE);
        }

        public virtual __Usual SetItemValue(params __Usual[] args)
        {
            __Usual oItem = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
            int nSel;
            // The first row whose first column equals the item's NameSym wins.
            nSel = FindRow(this.aValues, e => FirstColumn(e) == IVar(oItem, "NameSym"));
            if (nSel > 0)
            {
                ((IIndexer)__Usual.ToObject(this.aValues[nSel - 1]))[1] = IVar(oItem, "Value");
            }
            return __Usual._NIL;
        }
    }
}
