/*
 * Provides two window classes built on a late-bound VO-style GUI layer, where most calls go
 * through Send, IVarGet and symbol checks that are resolved at run time. TreeWindowWithItems fills
 * a tree on demand. The first time a level node is selected, it builds a query from its three
 * query fragments and the selected level id, then steps through Manager's GetItems/Has/Skip/EndGet
 * protocol to add child item nodes. Clicking an item's state image toggles it between two checkbox
 * images. FixedSplitWindow moves keyboard focus between panes in index order, going into nested
 * split windows and into the selected page of a tab window. It also saves and restores its origin
 * and size under a per-class registry subkey, and destroys its menus on dispose.
 */
using System;

using Frontend.WPF.Utils;

using VO;
using XSharp;
using static XSharp.RT.Functions;
using static VOWin32APILibrary.Functions;
using static Library_XSharp.Functions;
using Library_XSharp;

    public class TreeWindowWithItems : TreeWindow
    {

        /// <summary>
        /// TreeViewSelectionChanged joins cQuery, cLevelQuery, the level id and cOrderQuery in that
        /// order with nothing added between them; for level id 7 the text "7" sits directly between
        /// the level and order fragments.
        /// </summary>
        protected string cQuery;
        protected string cOrderQuery;
        protected string cLevelQuery;
        /// <summary>
        /// When true, TreeViewSelectionChanged skips on-demand loading and owner notification but
        /// still calls the base handler.
        /// </summary>
        protected bool lDisableSelectionChanged;

		/// <summary>
		/// Write-only; there is no getter, so callers can set the flag but not read it back through
		/// this property.
		/// </summary>
		public virtual bool DisableLevelSelectionChanged
		{
			set
			{
				this.lDisableSelectionChanged = value;
			}
		}

		/// <summary>
		/// The state image list is installed before the base build so that items created during the
		/// build can use state image indexes.
		/// </summary>
		public override void BuildTreeView(string cRootName)
        {

            if (oTreeView.HasStyle(TVS_CHECKBOXES))
            {
                ImageList oIL = new ImageList(3, new Dimension(16, 16), __Usual._NIL, ILC_COLOR32 | ILC_MASK);
                oIL.Add(new Icon(new Resource_IDT_X()));
                oIL.Add(new Icon(new Resource_IDT_UNCHECKD()));
                oIL.Add(new Icon(new Resource_IDT_CHECKD()));
                oIL.Add(new Icon(new Resource_IDT_FOLDER()));
                oTreeView.StateImageList = oIL;
            }
            base.BuildTreeView(cRootName);
            // Runs after the base build, so the node named by _project exists by the time it is
            // collapsed.
            oTreeView.Collapse(_project);
            

        }

        /// <summary>
        /// Adds one child under oTVI for each record Manager returns for cItemQuery. If GetItems
        /// reports false, nothing is added, EndGet is not sent and the parent's attributes are not
        /// refreshed.
        /// </summary>
        public virtual void BuildTreeViewItems(string cItemQuery, TreeViewItem oTVI)
        {
            TreeViewItem oNewTVI;
            if (!(bool)Send(Manager, "GetItems", cItemQuery))
            {
                return;
            }
            while ((bool)Send(Manager, "Has"))
            {
                oNewTVI = new TreeViewItem();
                // Child nodes are named "Item:" followed by the record id, which keeps them apart
                // from other node names in the tree.
                oNewTVI.NameSym = String2Symbol((string)("Item:" + Send(Manager, "GetItemId")));
                oNewTVI.Value = Send(Manager, "GetItemValue");
                oNewTVI.TextValue = Send(Manager, "GetItemTextValue");
                if (oTreeView.HasStyle(TVS_CHECKBOXES))
                {
                    // New items start at state image 1, which is the unchecked state in the toggle
                    // performed by TreeViewMouseButtonDown.
                    oNewTVI.StateImageIndex = 1;
                }
                oTreeView.AddItem(oTVI.NameSym, oNewTVI);
                // Advances Manager to the next record; without this the Has loop would keep seeing
                // the same record.
                Send(Manager, "Skip", 1);
            }
            Send(Manager, "EndGet");

            // Runs once after all children are added, updating the parent node rather than each
            // new child.
            oTreeView.SetItemAttributes(oTVI);
        }

        /// <summary>
        /// Reacts only when the click lands on a node's state image and the node's Value is a
        /// TreeItemDesc. All other clicks go straight to the base handler.
        /// </summary>
        public override __Usual TreeViewMouseButtonDown(params __Usual[] args)
        {
            __Usual oEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
            if ((bool)IVarGet(__Usual.ToObject(oEvent), "PointOnItemStateImage"))
            {
                TreeViewItem oCurrentItem = (TreeViewItem)__Usual.ToObject(IVarGet(__Usual.ToObject(oEvent), "TreeViewItem"));
                if (!Empty(oCurrentItem))
                {
                    // A node without a TreeItemDesc value is reported to the console, and the
                    // click is swallowed without calling the base handler.
                    if (!(IsObject(oCurrentItem.Value) && IsInstanceOf(__Usual.ToObject(oCurrentItem.Value), _treeitemdesc)))
                    {
                        QOut("ERROR in TreeWindowWithItems:TreeViewMouseButtonDown(). Item does not have value object or is of wrong class:");
                        QOut(oCurrentItem.Value);
                        return __Usual._NIL;
                    }
                    TreeItemDesc oItemDesc = (TreeItemDesc)__Usual.ToObject(oCurrentItem.Value);
                    // Clicking the icon of an item moves it from state 1 to 2 and from 2 to 1 and
                    // returns without calling the base handler; any other state is left alone.
                    if (oItemDesc.Type == 2) // -> Item
                    {
                        // Toggle the state icon
                        if (oCurrentItem.StateImageIndex == 1)
                        {
                            oCurrentItem.StateImageIndex = 2;
                            oTreeView.SetItemAttributes(oCurrentItem);
                            return __Usual._NIL;
                        }
                        else if (oCurrentItem.StateImageIndex == 2)
                        {
                            oCurrentItem.StateImageIndex = 1;
                            oTreeView.SetItemAttributes(oCurrentItem);
                            return __Usual._NIL;
                        }
                        return __Usual._NIL;
                    }
                    else if (oItemDesc.Type == 1)  // -> Level
                    {
                        // A click on a level's state image sets index 5, then falls through to the
                        // base handler, unlike item clicks.
                        oCurrentItem.StateImageIndex = 5;
                        oTreeView.SetItemAttributes(oCurrentItem);
                    }
                }

            }

            // Default
            return base.TreeViewMouseButtonDown(oEvent);
        }

        /// <summary>
        /// Loads a level's items the first time it is selected, then tells the owner which kind of
        /// node was chosen. The base handler is called on every path.
        /// </summary>
        public override __Usual TreeViewSelectionChanged(params __Usual[] args)
        {

            __Usual oEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;

            TreeViewItem oCurrentItem;
            TreeItemDesc oItemDesc;
            string cItemQuery = "";

            if (!this.lDisableSelectionChanged)
            {
                oCurrentItem = (TreeViewItem)__Usual.ToObject(IVarGet(__Usual.ToObject(oEvent), "NewTreeViewItem"));
                if (!Empty(oCurrentItem))
                {
                    if (!(IsObject(oCurrentItem.Value) && IsInstanceOf(__Usual.ToObject(oCurrentItem.Value), _treeitemdesc)))
                    {
                        QOut("ERROR in TreeWindowWithItems:TreeViewSelectionChanged(). Item does not have value object or is of wrong class:");
                        QOut(oCurrentItem.Value);
                        return base.TreeViewSelectionChanged(oEvent);
                    }
                    oItemDesc = (TreeItemDesc)__Usual.ToObject(oCurrentItem.Value);
                    if (oItemDesc.Type == 1) // -> Level
                    {
                        // A level counts as not yet loaded while it has no first child, so a level
                        // whose query returned no items is queried again on every selection.
                        if (Empty(oCurrentItem.FirstChild))   // Not yet queried
                        {
                            int nLevelID = GetSelectedLevelID();
                            // A level id of 0 skips loading, but the owner is still notified
                            // below.
                            if (nLevelID != 0)
                            {
                                ShowWaitCursor();
                                cItemQuery = this.cQuery + this.cLevelQuery + nLevelID + this.cOrderQuery;
                                this.BuildTreeViewItems(cItemQuery, oCurrentItem);
                                ShowNormalCursor();

                            }
                        }
                        // The owner is notified only if it actually has a LevelSelected-style
                        // method, so owners without one are left alone.
                        if (IsMethod(__Usual.ToObject(this.Owner), _levelselected))
                        {
                            Send(this.Owner, _levelselected);
                        }
                    }
                    else if (oItemDesc.Type == 2)   // -> Item
                    {
                        if (IsMethod(__Usual.ToObject(this.Owner), _itemselected))
                        {
                            Send(this.Owner, _itemselected);
                        }
                    }
                }
            }
            return base.TreeViewSelectionChanged(oEvent);
        }
    }

    public class FixedSplitWindow : SplitWindow, System.IDisposable
    {
		public FixedSplitWindow()
		{
		}

		public FixedSplitWindow(object oOwner, object lHorizontalDrag = null, object lVerticalDrag = null, object kAlignment = null)
			: base(oOwner, lHorizontalDrag, lVerticalDrag, kAlignment)
		{
		}


		/// <summary>
		/// Pane indexes run from 1 to Width*Height of the layout. An index of 0 means "start from
		/// the first pane" going forward or "start from the last pane" going backward. Example with
		/// a 2x2 layout: from pane 2 forward, panes 3 and 4 are checked. If both are empty and
		/// wrapping is allowed, panes 1 to 4 are checked, which can land back on pane 2.
		/// </summary>
		public virtual bool _DoSetNextFocus(uint nCurrentPaneIndex, bool lNext, bool lAllowWrap)
		{
			uint nMaxIndex = (uint)(IVarGet(__Usual.ToObject(Layout), "Width") * IVarGet(__Usual.ToObject(Layout), "Height"));
			uint i;
			object oPaneClient = null;
			if (!Empty(nCurrentPaneIndex))
			{
				if (lNext)
				{
				    for (i =nCurrentPaneIndex + 1; i <= nMaxIndex; i++)
				    {
				        if (!Empty(this.GetPaneClient(i)))
				        {
				            oPaneClient = __Usual.ToObject(this.GetPaneClient(i));
				            break;
				        }
				    }
				}
                else
				{
				    for (i = nCurrentPaneIndex - 1; i >= 1; i--)
				    {
				        if (!Empty(this.GetPaneClient(i)))
				        {
				            oPaneClient = __Usual.ToObject(this.GetPaneClient(i));
				            break;
				        }
				    }
				}
			}
			// The wrap scan also runs when no current index was given, which is how a nested split
			// window is entered from its first or last pane.
			if (Empty(nCurrentPaneIndex) || (Empty(oPaneClient) && lAllowWrap))
			{
				// wrap around
				if (lNext)
				{
				    for (i = 1; i <= nMaxIndex; i++)
				    {
				        if (!Empty(this.GetPaneClient(i)))
				        {
				            oPaneClient = __Usual.ToObject(this.GetPaneClient(i));
				            break;
				        }
				    }
				}
                else
				{
				    for (i = nMaxIndex; i >= 1; i--)
				    {
				        if (!Empty(this.GetPaneClient(i)))
				        {
				            oPaneClient = __Usual.ToObject(this.GetPaneClient(i));
				            break;
				        }
				    }
				}
			}
			// When no pane holds a client, focus goes to the split window itself and false tells
			// the caller that no child took focus.
			if (Empty(oPaneClient))
			{
				this.SetFocus();
				return false;
			}
            // Check for a dbItemTabWindow containing multiple tabs
            if (IsInstanceOfUsual(oPaneClient, _dbitemtabwindow))
            {
                TabControl tabControl = (TabControl)__Usual.ToObject(IVarGet(oPaneClient, _tabcontrol));
                if (!Empty(tabControl) && !Empty(tabControl.SelectedTabPage))
                {
                    oPaneClient = tabControl.SelectedTabPage;
                }
            }

			// A nested split window is entered with index 0 and no wrapping. True is returned
			// whatever the inner call reports.
			if (IsInstanceOfUsual(oPaneClient, _fixedsplitwindow))
			{
				((FixedSplitWindow)oPaneClient)._DoSetNextFocus(0, lNext, false);
				return true;
			}
            if (IsMethod(oPaneClient, _setfocus))
            {
                ((dynamic)oPaneClient).SetFocus();
                return true;
            }
            return false;
        }

		/// <summary>
		/// Starts from the focused object and climbs its Owner chain until it reaches a direct pane
		/// client of this window, then moves focus to the neighbouring pane. Returns false if the
		/// climb reaches this window or an object without an Owner access.
		/// </summary>
		public virtual bool _SetFocusToNextChild(object oCurrentFocusObject, bool lNext, bool lAllowWrap)
		{
			if (Empty(oCurrentFocusObject))
			{
				return false;
			}
            object o;
            uint i, nMaxPaneIndex;
            bool lContinue;
			o = oCurrentFocusObject;
			// With zero panes the loop below never runs and the method returns false.
			nMaxPaneIndex = (uint)(IVarGet(__Usual.ToObject(Layout), "Width") * IVarGet(__Usual.ToObject(Layout), "Height"));
			lContinue = (nMaxPaneIndex != 0);
			while (lContinue)
			{
				// Check for self
				if (o == this)
				{
					return false;          // No child found
				}
                // Check for nested SplitWindow
                if (IsInstanceOfUsual(o,_fixedsplitwindow) && ((FixedSplitWindow)o)._SetFocusToNextChild(oCurrentFocusObject, lNext, false))
                {
                    return true;
                }
				for (i = 1; i <= nMaxPaneIndex; i++)
				{
					// The comparison is done as __Usual against each pane client; the first match
					// hands over to _DoSetNextFocus with that pane's index.
					if ((__Usual)o == this.GetPaneClient(i) && this._DoSetNextFocus(i, lNext, lAllowWrap))
					{
						return true;
					}
				}

				// Go up one level
				if (IsAccess(o, _owner))
				{
					o = __Usual.ToObject(IVarGet(o, _owner));
				}
                else
				{
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Position is saved only for windows owned by a shell window that are not maximized, not
		/// minimized, not image windows and have a positive width and height. Show reads the values
		/// back from the same subkey, named after the class.
		/// </summary>
		public override __Usual Close(params __Usual[] args)
        {
            __Usual oEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
            // save Size and Origin
            string cSubKey;
            if (IsInstanceOf(__Usual.ToObject(this.Owner), _shellwindow) && (this.IsZoomed() == false && this.IsIconic() == false && !IsInstanceOf(this, _imagewindow) && IVarGet(__Usual.ToObject(this.Size), "Width") > 0 && IVarGet(__Usual.ToObject(this.Size), "Height") > 0))
            {
                var oReg = new FabRegistry(@"Software\\galteNix\\", HKEY_CURRENT_USER);
                cSubKey = @"Windows\" + Symbol2String(ClassName(this));
                oReg.WriteInt(cSubKey, "OriginX", (int)IVarGet(__Usual.ToObject(this.Origin), "X"));
                oReg.WriteInt(cSubKey, "OriginY", (int)IVarGet(__Usual.ToObject(this.Origin), "Y"));
                oReg.WriteInt(cSubKey, "Width", (int)IVarGet(__Usual.ToObject(this.Size), "Width"));
                oReg.WriteInt(cSubKey, "Height", (int)IVarGet(__Usual.ToObject(this.Size), "Height"));
            }
            return base.Close(oEvent);

        }

		~FixedSplitWindow()
		{
			DISPOSE(false);
		}
        public override __Usual Destroy(params __Usual[] args)
		{
			// DISPOSE(true) runs only on the main UI thread. On other threads the menus are
			// destroyed but the Menu and ContextMenu properties keep their values.
			this.DISPOSE(ThreadUtil.IsCurrentThreadMainUiThread);  // Prevent "Several windows have the Parent or GetParent() condition..." exception
            return base.Destroy();
		}

		public virtual void Dispose()
		{
			DISPOSE(true);
		}

		/// <summary>
		/// Both branches send Destroy to Menu and ContextMenu; only the disposing branch also
		/// resets the properties to NIL. Any exception from Destroy is discarded in both branches.
		/// </summary>
		public virtual void DISPOSE(bool lDisposing)
		{
			if (lDisposing)
			{
				try
				{
					if (this.Menu != __Usual._NIL)
					{
						Send(this.Menu, "Destroy");
						this.Menu = __Usual._NIL;
					}
					if (this.ContextMenu != __Usual._NIL)
					{
						Send(this.ContextMenu, "Destroy");
						this.ContextMenu = __Usual._NIL;
					}
				}
				catch (Exception)
				{
				}
			}
			if (!lDisposing)
			{
				try
				{
					if (this.Menu != __Usual._NIL)
					{
						Send(this.Menu, "Destroy");
					}
					if (this.ContextMenu != __Usual._NIL)
					{
						Send(this.ContextMenu, "Destroy");
					}
				}
				catch (Exception)
				{
				}
			}
		}

        /// <summary>
        /// On gaining focus, it hands focus back to the owner shell's last focused object if that
        /// object has a SetFocus method. The base handler is not called and NIL is always returned.
        /// </summary>
        public override __Usual FocusChange(params __Usual[] args)
        {
            __Usual oFocusChangeEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;

            if (Empty(oFocusChangeEvent))
            {
                return __Usual._NIL;
            }
            if (((FocusChangeEvent)__Usual.ToObject(oFocusChangeEvent)).GotFocus && IsInstanceOfUsual(this.Owner, _shellwindow) && IsAccess(__Usual.ToObject(this.Owner), _lastfocusedobject))
            {
                object oLastFocusedObject = __Usual.ToObject(IVarGet(__Usual.ToObject(this.Owner), _lastfocusedobject));
                if (!Empty(oLastFocusedObject) && IsMethod(oLastFocusedObject, _setfocus))
                {
                    Send(oLastFocusedObject, _setfocus);
                }
            }

            return __Usual._NIL;
        }

        public override __Usual SetPaneClient(params __Usual[] args)
		{
			__Usual oWindow = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
			__Usual nPane = args != null && args.Length >= 2 ? args[1] : __Usual._NIL;
			base.SetPaneClient(oWindow, nPane);
			// Every client added to a pane gets the Win32 WS_CLIPCHILDREN style, so the client's
			// child windows are excluded when the client paints.
			Send(oWindow, "SetStyle", WS_CLIPCHILDREN, true);
			return __Usual._NIL;
		}

        /// <summary>
        /// For windows owned by a shell window, this sets origin and size before showing. Image
        /// windows keep their current values. Other windows use the registry values saved by Close
        /// if the subkey exists, with any missing entry read as 0.
        /// </summary>
        public override __Usual Show(params __Usual[] args)
        {
            __Usual n = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
            __Usual p = args != null && args.Length >= 2 ? args[1] : __Usual._NIL;

            if (IsInstanceOf(__Usual.ToObject(this.Owner), _shellwindow))
            {
                // Retrieve last Size and Origin
                int nOriginX, nOriginY, nWidth, nHeight;
                if (IsInstanceOf(this, _imagewindow))
                {
                    nOriginX = (int)IVarGet(__Usual.ToObject(this.Origin), "x");
                    nOriginY = (int)IVarGet(__Usual.ToObject(this.Origin), "y");
                    nWidth = (int)IVarGet(__Usual.ToObject(this.Size), "width");
                    nHeight = (int)IVarGet(__Usual.ToObject(this.Size), "height");
                }
                else
                {
                    var oReg = new FabRegistry(@"Software\\galteNix\\", HKEY_CURRENT_USER);
                    
                    string cSubKey = @"Windows\" + Symbol2String(ClassName(this));
                    if (oReg.KeyExist(cSubKey))
                    {
                        nOriginX = oReg.GetInt(cSubKey, "OriginX", 0);
                        nOriginY = oReg.GetInt(cSubKey, "OriginY", 0);
                        nWidth = oReg.GetInt(cSubKey, "Width", 0);
                        nHeight = oReg.GetInt(cSubKey, "Height", 0);
                    }
                    else
                    {
                        nOriginX = (int)IVarGet(__Usual.ToObject(this.Origin), "x");
                        nOriginY = (int)IVarGet(__Usual.ToObject(this.Origin), "y");
                        nWidth = (int)IVarGet(__Usual.ToObject(this.Size), "width");
                        nHeight = (int)IVarGet(__Usual.ToObject(this.Size), "height");
                    }
                }
                int nMaxWidth = (int)IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(this.Owner), "CanvasArea")), "width");
                int nMaxHeight = (int)IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(this.Owner), "CanvasArea")), "height");

                // Origins below 0 become 0, and width and height are raised to at least 50 before
                // fitting them to the owner's canvas area.
                nOriginY = (int)Max(nOriginY, 0);  
                nOriginX = (int)Max(nOriginX, 0);
                nWidth = (int)Max(nWidth, 50);
                nHeight = (int)Max(nHeight, 50);
                // Example with an 800-wide canvas: origin 700 and width 300 give 1000 > 800, so
                // the origin moves left by 200 to 500. A width of 900 does not fit at all, so the
                // origin becomes 0 and the width 800. The height is handled the same way below.
                if (nOriginX + nWidth > nMaxWidth)
                {
                    if (nWidth <= nMaxWidth)
                    {
                        nOriginX = nOriginX - (nOriginX + nWidth - nMaxWidth);
                    }
                    else        // Too wide
                    {
                        nOriginX = 0;
                        nWidth = nMaxWidth;
                    }
                }
                if (nOriginY + nHeight > nMaxHeight)
                {
                    if (nHeight <= nMaxHeight)
                    {
                        nOriginY = nOriginY - (nOriginY + nHeight - nMaxHeight);
                    }
                    else        // Too high
                    {
                        nOriginY = 0;
                        nHeight = nMaxHeight;
                    }
                }

                this.Origin = new Point(nOriginX, nOriginY);
                this.Size = new Dimension(nWidth, nHeight);
            }

            return base.Show(n, p);

        }

        /// <summary>
        /// The event argument is read but not used, and the base handler is not called; only the
        /// split view layout is recomputed.
        /// </summary>
        public override __Usual ToolBarHeightChanged(params __Usual[] args)
        {
            __Usual oEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;

            // Goal is to have correct PaneBorders for a correctly positioned splitwindow

            // Actually, I only need to overrule to adjust PaneBorders
            __ResizeSplitView();

            return __Usual._NIL;
        }
    }
