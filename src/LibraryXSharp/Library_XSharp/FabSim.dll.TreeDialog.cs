/*
 * Lets the user pick entries from a tree and gathers the picks into arrays the caller reads after
 * the dialog ends. TreeDialog places OK and Cancel above the tree window it holds. Checkboxes
 * toggles the tree's checkbox style, and that style decides whether Ok collects every checked item
 * or only the selected one. Ok sorts each picked item by the object in its Value. A TreeItemDesc
 * of type 2 gives a name to SelectedItems, plus a FuncNo when it is a TreeItemFuncNoDesc; type 1
 * gives a name to SelectedLevels; and a DbItem goes into SelectedLevels as the object itself.
 */
using System;
using XSharp;
using RT = XSharp.RT.Functions;

namespace Library_XSharp
{
    public class TreeDialog : VO.DialogWindow
    {
        private const int TVS_CHECKBOXES = 0x0100;

        protected TreeWindow oTreeWindow;
        protected VO.PushButton oOkButton;
        protected VO.PushButton oCancelButton;
        /// <summary>
        /// These arrays are created only by the oOwner constructor; the parameterless one leaves
        /// them null. Ok appends and never clears, so a second Ok adds to the first call's results.
        /// </summary>
        protected __Array aID;
        /// <summary>
        /// May hold both strings (group names) and DbItem objects, so readers must check each
        /// element's type.
        /// </summary>
        protected __Array aSelectedLevels;
        protected __Array aSelectedItems;
        /// <summary>
        /// Grows only for leaves whose value is a TreeItemFuncNoDesc, so it lines up index for
        /// index with aSelectedItems only when every selected leaf is one.
        /// </summary>
        protected __Array aSelectedItemFuncNos;

        public TreeDialog()
        {
        }

        /// <summary>
        /// TreeDialog(oOwner): a modal dialog with OK (Ok) and Cancel (Cancel) under the tree window
        /// that the subclass gives it (oTreeWindow); Ok collects the chosen entries.
        /// </summary>
        public TreeDialog(object oOwner)
            : base(oOwner, "IDD_DEFDLG", true)
        {
            Size = new VO.Dimension(420, 500);
            aID = new __Array();
            aSelectedLevels = new __Array();
            aSelectedItems = new __Array();
            aSelectedItemFuncNos = new __Array();
            oOkButton = new VO.PushButton(this, 1, new VO.Point(230, 8), new VO.Dimension(80, 24), Languages.Language.GetLang("LANG_OK"));
            oOkButton.HyperLabel = new VO.HyperLabel(new __Symbol("Ok"), Languages.Language.GetLang("LANG_OK"));
            oCancelButton = new VO.PushButton(this, 2, new VO.Point(320, 8), new VO.Dimension(80, 24), Languages.Language.GetLang("LANG_CANCEL"));
            oCancelButton.HyperLabel = new VO.HyperLabel(new __Symbol("Cancel"), Languages.Language.GetLang("LANG_CANCEL"));
        }

        public virtual __Array Id
        {
            get { return this.aID; }
        }

        public virtual __Array SelectedItemFuncNos
        {
            get { return this.aSelectedItemFuncNos; }
        }

        public virtual __Array SelectedItems
        {
            get { return this.aSelectedItems; }
        }

        public virtual __Array SelectedLevels
        {
            get { return this.aSelectedLevels; }
        }

        public virtual TreeWindow TreeWindow
        {
            get { return this.oTreeWindow; }
        }

        public virtual void Cancel(params __Usual[] args)
        {
            this.EndDialog(0);
        }

        public virtual void Checkboxes(bool l)
        {
            // Ok reads this style to choose between the checked-items loop and the
            // single-selection path, so it must be set before Ok runs.
            this.TreeWindow.TreeView.SetStyle(TVS_CHECKBOXES, l);
        }

        public virtual unsafe void Ok(params __Usual[] args)
        {
            __Array aTreeItems;
            VO.TreeViewItem item;
            uint i;
            VO.TreeView oTv;
            TreeItemDesc oItemDesc;
            TreeItemFuncNoDesc oFNItemDesc;

            // i is 1-based, as the loop reads aTreeItems[i - 1].
            i = 1;
            Functions.ShowWaitCursor();
            if (RT.IsInstanceOf(this.oTreeWindow, "TreeWindowWithItems"))
            {
                ((TreeWindowWithItems)(object)this.oTreeWindow).DisableLevelSelectionChanged = true;
            }
            // Freezes redraw of the dialog while the tree is read; each exit path below unlocks
            // with null before ending the dialog.
            VOWin32APILibrary.Functions.LockWindowUpdate(this.Handle());
            aTreeItems = Functions.TreeView_AsArray(oTreeWindow.TreeView);
            oTv = oTreeWindow.TreeView;

            // do nothing if tree is empty
            if (RT.Empty((object)oTv))
            {
                // With an empty tree view object the dialog still ends with 1, but nothing is
                // added to the result arrays.
                VOWin32APILibrary.Functions.LockWindowUpdate(null);
                Functions.ShowNormalCursor();
                this.EndDialog(1);
                return;
            }

            // With checkboxes ...
            if (oTv.HasStyle(TVS_CHECKBOXES))
            {
                // With i starting at 1 and the test being less than or equal, every array entry
                // is visited.
                while (i <= RT.ALen(aTreeItems))
                {
                    item = (VO.TreeViewItem)__Usual.ToObject(aTreeItems[(int)i - 1]);

                    // multi-selection / checkboxes
                    if (Functions.TreeView_ItemChecked(this.oTreeWindow.TreeView, item.NameSym) && RT.IsObject(item.Value))
                    {
                        // check for items in tree
                        if (RT.IsInstanceOf(__Usual.ToObject(item.Value), "TreeItemDesc"))
                        {
                            oItemDesc = (TreeItemDesc)__Usual.ToObject(item.Value);
                            if (oItemDesc.Type == 2) // leaf item
                            {
                                // SubStr from position 6 drops the first five characters of the
                                // symbol name: a name such as ABCDEF12 yields F12.
                                RT.AAdd(aSelectedItems, RT.SubStr(RT.Symbol2String(item.NameSym), 6));
                                if (RT.IsInstanceOf(oItemDesc, "TreeItemFuncNoDesc"))
                                {
                                    oFNItemDesc = (TreeItemFuncNoDesc)oItemDesc;
                                    RT.AAdd(aSelectedItemFuncNos, oFNItemDesc.FuncNo);
                                }
                            }
                            else if (oItemDesc.Type == 1) // group item
                            {
                                // Group entries keep the full symbol name, without the cut applied
                                // to leaves.
                                RT.AAdd(aSelectedLevels, RT.Symbol2String(item.NameSym));
                            }
                        }
                        // check for items in data dictionary
                        else if (RT.IsInstanceOf(__Usual.ToObject(item.Value), "DbItem"))
                        {
                            // The DbItem object itself is stored, not a name.
                            RT.AAdd(aSelectedLevels, item.Value);
                        }
                    }
                    i++;
                }
            }
            else
            {
                // no checkboxes and ...
                item = (VO.TreeViewItem)__Usual.ToObject(oTv.GetSelectedItem());
                if (!RT.Empty((object)item) && RT.IsObject(item.Value))
                {
                    // ... check for item in data dictionary
                    if (RT.IsInstanceOf(__Usual.ToObject(item.Value), "DbItem"))
                    {
                        RT.AAdd(aSelectedLevels, item.Value);
                    }
                    // ... check for items in tree
                    else if (RT.IsInstanceOf(__Usual.ToObject(item.Value), "TreeItemDesc"))
                    {
                        // Same rules as in the checkbox loop, including the five-character cut for
                        // leaves.
                        oItemDesc = (TreeItemDesc)__Usual.ToObject(item.Value);
                        if (oItemDesc.Type == 2) // leaf item
                        {
                            RT.AAdd(aSelectedItems, RT.SubStr(RT.Symbol2String(item.NameSym), 6));
                            if (RT.IsInstanceOf(oItemDesc, "TreeItemFuncNoDesc"))
                            {
                                oFNItemDesc = (TreeItemFuncNoDesc)oItemDesc;
                                RT.AAdd(aSelectedItemFuncNos, oFNItemDesc.FuncNo);
                            }
                        }
                        else if (oItemDesc.Type == 1) // group item
                        {
                            RT.AAdd(aSelectedLevels, RT.Symbol2String(item.NameSym));
                        }
                    }
                    else
                    {
                        // Values of any other class are reported through DebugOutput and otherwise
                        // ignored.
                        Functions.DebugOutput("ERROR in TreeDialog:Ok(). Item does not have value object or is of wrong class:", item.Value);
                    }
                }
            }
            VOWin32APILibrary.Functions.LockWindowUpdate(null);
            Functions.ShowNormalCursor();
            // Every completed path ends with 1 and Cancel with 0, which is how the caller tells
            // them apart.
            this.EndDialog(1);
        }
    }

    public class TreeItemDesc
    {
        // 1: group item
        // 2: leaf item
        protected int nType;

        public virtual int Type
        {
            get { return nType; }
        }

        public TreeItemDesc(params __Usual[] args)
        {
            __Usual uType = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
            // The first argument becomes the type; Ok acts only on 1 and 2 and ignores any other
            // value.
            this.nType = (int)uType;
        }
    }

    public class TreeItemFuncNoDesc : TreeItemDesc
    {
        protected string cFuncNo;

        /// <summary>
        /// All arguments go to the base, so the first still sets Type; FuncNo has to be assigned
        /// through the property afterwards.
        /// </summary>
        public TreeItemFuncNoDesc(params __Usual[] args) : base(args)
        {
        }

        public virtual string FuncNo
        {
            get { return cFuncNo; }
            set { cFuncNo = value; }
        }
    }
}
