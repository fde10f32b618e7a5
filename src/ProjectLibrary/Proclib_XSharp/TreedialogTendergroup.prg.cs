/*
 * Lets the user pick one tender group from the project's tender tree. The dialog hosts a
 * TenderGroupTreeWindow, which forwards selection changes to the dialog's LevelItemChanged. That
 * method enables OK and remembers the group only when it is a group or subitem with no children.
 * Ok closes the dialog with result 1 only while OK is enabled, and the TenderGroup property then
 * returns the remembered pick.
 */
using XSharp;
using Library_XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
using static VOWin32APILibrary.Functions;

    public class TenderGroupTreeDialog : TreeDialog
    {
        protected TenderGroup oTGI;

        public TenderGroupTreeDialog()
        {
        }

        /// <summary>
        /// The tender group chooser: the project's tender structure under the purchase root; OK is
        /// enabled once a group without children is picked (LevelItemChanged).
        /// </summary>
        public TenderGroupTreeDialog(Window oOwner, Project oProject)
            : base(oOwner)
        {
            Caption = Languages.Language.GetLang("LANG_TENDER_GROUP");
            var oTree = new TenderGroupTreeWindow(this, oProject);
            oTree.Origin = new Point(10, 40);
            oTree.Size = new Dimension(390, 420);
            oTreeWindow = oTree;
            oTree.BuildTree();
            // OK starts disabled, so the dialog cannot close until LevelItemChanged accepts a
            // group.
            oOkButton.Disable();
        }

        public virtual TenderGroup TenderGroup
        {
            get
            {
                return oTGI;
            }
        }

        public virtual void LevelItemChanged(LevelItem oLVI, TreeViewItem oOldTVI, TreeViewItem oNewTVI)
        {
            // In checkbox mode a selection does not drive OK, so the button state and oTGI are
            // left unchanged.
            if (oTreeWindow.TreeView.HasStyle(TVS_CHECKBOXES))
            {
                return;
            }
            if (oLVI is TenderGroup)
            {
                var oTender = (TenderGroup)oLVI;
                // Split off groups and subitems only
                if ((oTender.Type == TTenderType.Group && Empty(oTender.Children)) || (oTender.Type == TTenderType.Subitem && Empty(oTender.Children)))
                {
                    oOkButton.Enable();
                    oTGI = oTender;
                    return;
                }
            }
            // Any other item, including a NIL level item, disables OK, but oTGI keeps the last
            // accepted group.
            oOkButton.Disable();
        }

        public override void Ok(params __Usual[] uParam)
        {
            if (Control_IsEnabled(oOkButton))
            {
                // Only checkbox mode runs the base Ok; in both modes the dialog ends with result
                // 1.
                if (oTreeWindow.TreeView.HasStyle(TVS_CHECKBOXES))
                {
                    base.Ok();
                }
                this.EndDialog(1);
            }
        }
    }

    public class TenderGroupTreeWindow : PurchaseTreeWindow
    {
        public TenderGroupTreeWindow(object oOwner, Project oProject)
            : base(oOwner, oProject)
        {
        }

        /// <summary>The tender groups of article_tender_structure under the purchase root item.</summary>
        public virtual void BuildTree()
        {
            // The single factory and the project-named top item must be set before BuildTreeView
            // builds the view from them.
            aBuildFactories = new __Array(new __Usual[] { new __Usual(new TenderGroupLevelItemFactory()) });
            oTopLevelItem = new PurchaseItem(0, oProject.Name, oProject);
            BuildTreeView();
        }

        public override __Usual TreeViewSelectionChanged(params __Usual[] uParams)
        {
            __Usual oTreeViewSelectionEvent = (uParams == null || uParams.Length < 1) ? __Usual._NIL : uParams[0];
            TreeViewItem oEvent;
            // The base handler runs first; the new item is then read from the event's
            // NewTreeViewItem, and an empty item ends the handler.
            base.TreeViewSelectionChanged(oTreeViewSelectionEvent);
            oEvent = (TreeViewItem)__Usual.ToObject(IVarGet(__Usual.ToObject(oTreeViewSelectionEvent), "NewTreeViewItem"));
            if (Empty(oEvent))
            {
                return __Usual._NIL;
            }

            // The owner is notified only when the item's Value is empty, the owner has a
            // LevelItemChanged method and Shift is up (GetKeyState's sign bit clear). The level
            // item is passed as NIL, together with the old and new tree items.
            if (Empty(oEvent.Value) && IsMethod(__Usual.ToObject(this.Owner), "LevelItemChanged") && GetKeyState(VK_SHIFT) >= 0)
            {
                Send(this.Owner, "LevelItemChanged", __Usual._NIL, IVarGet(__Usual.ToObject(oTreeViewSelectionEvent), "OldTreeViewItem"), IVarGet(__Usual.ToObject(oTreeViewSelectionEvent), "NewTreeViewItem"));
            }
            return __Usual._NIL;
        }
    }
