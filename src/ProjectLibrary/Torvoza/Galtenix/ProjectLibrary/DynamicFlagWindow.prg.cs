/*
 * Builds one tab page for a single flag, reading its column-by-column group layout from the flag
 * cache. DrawControls turns each group into DynamicGUIDrawer output, collects every created
 * element into a GUIElementCollection, and computes the page's draw size and scrollbars. Load and
 * Save move that flag's data between the collection and a FieldDataManager. The control event
 * handlers route user edits through ControlValueHasChanged, which sets the changed state, marks
 * elements and notifies the owner. DrawControls must run before Load, Save, SetReadOnly or focus
 * handling have any effect, because they check lControlsDrawn or use the collection it creates.
 */
using Library;
namespace Torvoza.Galtenix.ProjectLibrary
{
	public class DynamicFlagWindow : TabDialogPage
	{
		/// <summary>DynamicFlagWindow(oOwner, oProject, oFlagCache, oDrawerProperties): the page that draws one flag's groups.</summary>
		public DynamicFlagWindow(object oOwner, Classes.Project oProject, Domain.DynGui.FlagCache oFlagCache, TabWindowDrawerProperties oDrawerProperties = null)
			: base(oOwner, "IDD_DEFDLG", false)
		{
			this.oProject = oProject;
			this.oFlagCache = oFlagCache;
			// A missing flag cache leaves an empty flag number, so Load and Save then query the
			// manager with an empty key.
			this.cFlagNo = oFlagCache == null ? "" : oFlagCache.FlagNo;
			// Any later access to drawer properties relies on this default, so callers may pass
			// null.
			this.oDrawerProperties = oDrawerProperties ?? new TabWindowDrawerProperties();
			this.aButtons = new XSharp.__Array(new XSharp.__Usual[0]);
			this.aNotAddedGroupElementCaches = new XSharp.__Array(new XSharp.__Usual[0]);
			// Scrollbars are on by default; DrawControls creates the ScrollBarHelper only while
			// this is true.
			this.lEnableScrollbars = true;
		}

		protected string cFlagNo;

		protected Domain.DynGui.FlagCache oFlagCache;

		protected bool lNotifySelectedCon;

		protected Classes.Project oProject;

		protected Classes.FieldDataManager oFDM;

		protected Classes.DBItem oLoadedItem;

		protected bool lDrawOnlyData;

		protected IDynamicCacheFilter oDynamicCacheFilter;

		protected GUIElementCollection oGUIElementCollection;

		/// <summary>
		/// Receives, on each data-only draw, the group element caches that the drawer did not turn
		/// into elements; it is only appended to in this class.
		/// </summary>
		protected XSharp.__Array aNotAddedGroupElementCaches;

		/// <summary>
		/// True while controls are being built or data is being filled in, so change events raised
		/// by that work are not counted as user edits.
		/// </summary>
		protected bool lFillingData;

		/// <summary>
		/// When set, DrawControls and Load show the wait cursor, and Load also suspends window
		/// repainting until filling ends.
		/// </summary>
		protected bool lLockWindowDuringLoad;

		protected TabWindowDrawerProperties oDrawerProperties;

		protected XSharp.__Array aButtons;

		/// <summary>
		/// Total size of the drawn content, including outer spacing, computed by DrawControls and
		/// handed to the ScrollBarHelper.
		/// </summary>
		protected VO.Dimension oDrawSize;

		/// <summary>
		/// Lower-left corner of the drawn content, derived in DrawControls from the canvas height
		/// and the draw size.
		/// </summary>
		protected VO.Point oDrawOrigin;

		protected bool lInProgress;

		protected bool lEnableScrollbars;

		public virtual bool DrawOnlyElementsWithData
		{
			set
			{
				// Read only by DrawControls, so it must be set before the controls are drawn to
				// take effect.
				bool lValue = value; lDrawOnlyData = lValue;
			}
		}

		/// <summary>
		/// Set by ControlValueHasChanged and cleared by Load or by a successful Save; QueryClose
		/// uses it to decide whether to prompt.
		/// </summary>
		protected bool lHasChanged;

		public virtual VO.Dimension DrawSize
		{
			get
			{
				return oDrawSize;
			}
			set
			{
				VO.Dimension oSize = value; oDrawSize = oSize;
			}
		}

		protected bool lIsReadOnly;

		public virtual IDynamicCacheFilter DynamicCacheFilter
		{
			set
			{
				// Used by DrawControls to choose which group elements are created, and by Load to
				// suppress the error when not every data item finds an element.
				IDynamicCacheFilter value_ = value; oDynamicCacheFilter = value_;
			}
		}

		public virtual string FlagNo
		{
			get { return cFlagNo; }
		}

		public virtual GUIElementCollection GUIElementCollection
		{
			get { return oGUIElementCollection; }
		}

		public override bool HasChanged
		{
			get { return lHasChanged; }
		}

		public virtual bool IsReadOnly
		{
			get { return lIsReadOnly; }
		}

		public virtual void AppendButton(VO.HyperLabel oHyperLabel, bool lShow)
		{
			VO.PushButton oButton;
			// Buttons are placed from the right edge leftwards, 140 pixels apart: with a page
			// width of 600, the first button goes to x 460 and the second to x 320, each 120 by
			// 20.
			uint nButtonCount = XSharp.RT.Functions.ALen(this.aButtons);
			oButton = new VO.PushButton(XSharp.__Usual.op_Implicit(this), -1, XSharp.__Usual.op_Implicit(new VO.Point(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(this.Size), "Width") - (XSharp.__Usual) (140U * (nButtonCount + 1)), 10)), XSharp.__Usual.op_Implicit(new VO.Dimension(120, 20)));
			oButton.HyperLabel = XSharp.__Usual.op_Implicit(oHyperLabel);
			oButton.OwnerAlignment = 20608;
			if (lShow)
			{
				// Hidden buttons stay in aButtons so ShowButton can reveal them later by their
				// hyperlabel symbol.
				oButton.Show();
			}
			XSharp.RT.Functions.AAdd(this.aButtons, XSharp.__Usual.op_Implicit(oButton));
			return;
		}

		public override XSharp.__Usual ButtonClick([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] a)
		{
			VO.Control oControl;
			GUIElement oUsedGUIElement;
			XSharp.__Usual oControlEvent = (a != null && a.Length >= 1 ) ? a[ 0] :XSharp.__Usual._NIL ;
			// The base handler runs first; a click is counted as an edit only when the matching
			// GUIElement's Click reports a value change.
			base.ButtonClick(oControlEvent);
			oControl = (VO.Control) XSharp.__Usual.ToObject(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oControlEvent), "Control"));
			if (XSharp.RT.Functions.Empty((object) oControl))
			{
				return XSharp.__Usual._NIL;
			}
			oUsedGUIElement = this.oGUIElementCollection.GetGUIElementFromControl(oControl);
			if (!XSharp.RT.Functions.Empty((object) oUsedGUIElement) && oUsedGUIElement.Click(oControl))
			{
				ControlValueHasChanged(oUsedGUIElement);
			}
			return XSharp.__Usual._NIL;
		}

		public override XSharp.__Usual ControlFocusChange([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] a)
		{
			GUIElement oElement;
			XSharp.__Usual oControlFocusChangeEvent = (a != null && a.Length >= 1 ) ? a[ 0] :XSharp.__Usual._NIL ;
			// Focus events that arrive while controls are still being created are ignored, because
			// the element collection does not exist yet.
			if (!lControlsDrawn)
			{
				return XSharp.__Usual._NIL;
			}
			if (XSharp.RT.Functions.Empty(oControlFocusChangeEvent))
			{
				return XSharp.__Usual._NIL;
			}
			VO.ControlFocusChangeEvent vefcoControlFocusChangeEvent = (VO.ControlFocusChangeEvent) XSharp.__Usual.ToObject(oControlFocusChangeEvent);
			// Only gaining focus is reported, so the owner learns which element is selected, not
			// which one was left.
			if (vefcoControlFocusChangeEvent.GotFocus)
			{
				oElement = this.oGUIElementCollection.GetGUIElementFromControl(vefcoControlFocusChangeEvent.Control);
				if (!XSharp.RT.Functions.Empty((object) oElement) && !XSharp.RT.Functions.Empty(this.Owner) && XSharp.RT.Functions.IsMethod(XSharp.__Usual.ToObject(this.Owner), "_Notify"))
				{
					XSharp.RT.Functions.Send(this.Owner, "_Notify", new XSharp.__Symbol("SELECTEDCONTROLCHANGED"), XSharp.__Usual.op_Implicit(oElement));
				}
			}
			return XSharp.__Usual._NIL;
		}

		public virtual void ControlValueHasChanged(GUIElement oGE)
		{
			Classes.DynamicDerivedFieldDataCommon oDDFDC;
			string cFlagNo;
			cFlagNo = "";
			// Skipping here keeps programmatic filling and read-only pages from setting
			// lHasChanged or sending EDITED notifications.
			if (lFillingData || lIsReadOnly)
			{
				return;
			}
			lHasChanged = true;
			// The owner is notified only if it is non-empty and has a _Notify method; otherwise
			// edits are tracked silently.
			if (!XSharp.RT.Functions.Empty(this.Owner) && XSharp.RT.Functions.IsMethod(XSharp.__Usual.ToObject(this.Owner), "_Notify"))
			{
				XSharp.RT.Functions.Send(this.Owner, "_Notify", new XSharp.__Symbol("EDITED"));
			}
			// Marking happens only when the manager asks for it and an element was found; EDITED
			// is sent even when no element matches.
			if (!XSharp.RT.Functions.Empty(this.oFDM) && this.oFDM.MarkElements && !XSharp.RT.Functions.Empty((object) oGE))
			{
				if (XSharp.RT.Functions.IsInstanceOfUsual(XSharp.__Usual.op_Implicit(oGE.DynamicFieldData), "DynamicDerivedFieldDataCommon"))
				{
					oDDFDC = (Classes.DynamicDerivedFieldDataCommon) oGE.DynamicFieldData;
					// Derived data is marked against its standard value: equal values, or both
					// empty, clear the mark; any difference marks the element and records its flag
					// number for notification.
					if (oDDFDC.StdValue == oGE.Value || XSharp.RT.Functions.Empty(oDDFDC.StdValue) && XSharp.RT.Functions.Empty(oGE.Value))
					{
						oGE._MarkElement(Infrastructure.DynGUI.MarkType.NotMarked);
					}
					else
					{
						oGE._MarkElement(Infrastructure.DynGUI.MarkType.Standard);
						cFlagNo = oGE.FlagNo;
					}
				}
				else
				{
					// Other data relies on the element's own HasChanged state to decide between
					// marking and clearing.
					if (oGE.HasChanged)
					{
						oGE._MarkElement(Infrastructure.DynGUI.MarkType.Standard);
						cFlagNo = oGE.FlagNo;
					}
					else
					{
						oGE._MarkElement(Infrastructure.DynGUI.MarkType.NotMarked);
					}
				}
				// FLAGMARKED goes out only when a mark was set, carrying the element's flag number
				// rather than this page's.
				if (!XSharp.RT.Functions.Empty(cFlagNo) && !XSharp.RT.Functions.Empty(this.Owner) && XSharp.RT.Functions.IsMethod(XSharp.__Usual.ToObject(this.Owner), "_Notify"))
				{
					XSharp.RT.Functions.Send(this.Owner, "_Notify", new XSharp.__Symbol("FLAGMARKED"), cFlagNo);
				}
			}
			return;
		}

		public override XSharp.__Usual DateTimeSelectionChanged([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] a)
		{
			XSharp.__Usual oDE = (a != null && a.Length >= 1 ) ? a[ 0] :XSharp.__Usual._NIL ;
			base.DateTimeSelectionChanged(oDE);
			// The handler acts only when the event carries a control, then resolves it to its
			// element before recording the change.
			if (!XSharp.RT.Functions.Empty(oDE) && !XSharp.RT.Functions.Empty(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oDE), "Control")))
			{
				ControlValueHasChanged(this.oGUIElementCollection.GetGUIElementFromControl((VO.Control) XSharp.__Usual.ToObject(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oDE), "Control"))));
			}
			return XSharp.__Usual._NIL;
		}

		public override void DrawControls([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] a)
		{
			int nMinRightDrawX;
			int nMinRightDrawY;
			int nDrawY;
			int nColumn;
			int nColumns;
			int nGroupCounter;
			XSharp.__Array aAllElements;
			int nMinRight;
			int nMinBottom;
			int nRow;
			VO.BoundingBox oUsedBB;
			int nTopDrawY;
			int nDrawX;
			int nRows;
			int nColumnSpacingTotal;
			if (this.lLockWindowDuringLoad)
			{
				// The wait cursor shown here is restored near the end of the method, after all
				// groups are drawn.
				Library_XSharp.Functions.ShowWaitCursor();
			}
			aAllElements = new XSharp.__Array(new XSharp.__Usual[0]);
			nMinBottom = 0;
			nMinRight = 0;
			nGroupCounter = 0;
			nMinRightDrawX = 0;
			nMinRightDrawY = 0;
			// Y is measured up from the canvas bottom here, so drawing starts at the canvas height
			// less TopSpacing and moves down by subtraction.
			nTopDrawY = (int) (XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(this.CanvasArea), "Height") - (XSharp.__Usual) this.oDrawerProperties.TopSpacing);
			nDrawY = nTopDrawY;
			nDrawX = this.oDrawerProperties.LeftRightSpacing;
			// Controls created while drawing may raise change events; this flag keeps them from
			// being treated as edits until the method resets it.
			lFillingData = true;
			nColumns = this.oFlagCache.Columns.Count;
			for (nColumn = 0; nColumn < nColumns; nColumn ++)
			{
				// With DrawAllInFirstColumn the per-column width, height and group counters keep
				// running across columns, so every column stacks into a single one.
				if (!this.oDrawerProperties.DrawAllInFirstColumn)
				{
					nMinRightDrawY = 0;
					nMinRightDrawX = 0;
					nGroupCounter = 0;
				}
				nRows = this.oFlagCache.Columns[nColumn].Count;
				int nWidth;
				uint nMaxLabelWidth = 0, nMaxElementWidthNoLabel = 0, nMaxElementsWidthWithLabel = 0;
				uint nGroupWidth;
				XSharp.__Array aDynamicGUIDrawerM = new XSharp.__Array(new XSharp.__Usual[0]);
				bool lHasBorders;
				DrawerProperties oGroupDrawerProperties;
				DynamicGUIDrawer oDGD;
				for (nRow = 0; nRow < nRows; nRow ++)
				{
					Domain.DynGui.GroupCache oGC;
					oGC = this.oFlagCache.Columns[nColumn][nRow];
					// Each group gets its own copy of the group drawer properties, because
					// alignment below writes ColumnWidth and GroupWidth into them.
					oGroupDrawerProperties = this.oDrawerProperties.GroupDrawerProperties.Copy();
					oDGD = new DynamicGUIDrawer(XSharp.__Usual.op_Implicit(oGroupDrawerProperties));
					// In data-only mode the drawer is given the field data manager, and caches it
					// skips are collected for later use.
					if (this.lDrawOnlyData)
					{
						oDGD.AddGroupCacheOnlyData(oGC, this.oFDM, this.oDynamicCacheFilter, this);
						Library_XSharp.Functions.AAppend(this.aNotAddedGroupElementCaches, oDGD.NotAddedGroupElementCaches);
					}
					else
					{
						oDGD.AddGroupCache(oGC, this.oDynamicCacheFilter, this, false, false);
					}
					// Widths from all groups in a column are gathered first so that every group in
					// the column can be aligned to the same widths.
					nMaxLabelWidth = (uint) XSharp.RT.Functions.Max(nMaxLabelWidth, (XSharp.__Usual) oDGD.GetMaxLabelWidth(this));
					nMaxElementWidthNoLabel = (uint) XSharp.RT.Functions.Max(nMaxElementWidthNoLabel, (XSharp.__Usual) oDGD.GetMaxElemsWidthNoLabel(this));
					nMaxElementsWidthWithLabel = (uint) XSharp.RT.Functions.Max(nMaxElementsWidthWithLabel, (XSharp.__Usual) oDGD.GetMaxElemsWidthHasLabel(this));
					XSharp.RT.Functions.AAdd(aDynamicGUIDrawerM, XSharp.__Usual.op_Implicit(oDGD));
				}
				// A column's group width is the widest label plus the widest labelled element, or
				// the widest unlabelled element if larger: labels 80, labelled 150 and unlabelled
				// 200 give 230.
				nGroupWidth = nMaxLabelWidth + nMaxElementsWidthWithLabel;
				nGroupWidth = (uint) XSharp.RT.Functions.Max(nGroupWidth, nMaxElementWidthNoLabel);
				lHasBorders = false;
				for (nRow = 1; nRow <= nRows; nRow ++)
				{
					oDGD = (DynamicGUIDrawer) XSharp.__Usual.ToObject(aDynamicGUIDrawerM[nRow - 1]);
					// Groups that produced no elements, for example when nothing had data, are
					// skipped and take no vertical space.
					if (XSharp.RT.Functions.ALen(oDGD.GUIElements) != 0)
					{
						oGroupDrawerProperties = oDGD.DrawerProperties;
						if (this.oDrawerProperties.AlignGroupsToMaxLabel)
						{
							// A zero label width leaves the group's own column widths unchanged,
							// while the shared group width is still applied.
							if (nMaxLabelWidth > 0)
							{
								oGroupDrawerProperties.ColumnWidth = new XSharp.__Array(new XSharp.__Usual[] { nMaxLabelWidth });
							}
							oGroupDrawerProperties.GroupWidth = (int) nGroupWidth;
						}
						nWidth = nDrawX;
						// A group that draws no border of its own is shifted right by
						// BorderPadding, and lHasBorders widens the column's advance after the
						// loop.
						if (!oGroupDrawerProperties.DrawBorder)
						{
							nWidth = nWidth + oGroupDrawerProperties.BorderPadding;
							lHasBorders = true;
						}
						oDGD.DrawerProperties = oGroupDrawerProperties;
						// The returned bounding box gives the space the group used; its width and
						// height drive both the column width and the next Y position.
						oUsedBB = oDGD.Draw(XSharp.__Usual.op_Implicit(this), XSharp.__Usual.op_Implicit(new VO.Point(nWidth, nDrawY)), 1, (XSharp.__Usual) new XSharp.__Array(new XSharp.__Usual[] { 2 }));
						Library_XSharp.Functions.AAppend(aAllElements, oDGD.GUIElements);
						nMinRightDrawX = (int) XSharp.RT.Functions.Max(nMinRightDrawX, oUsedBB.Width);
						nMinRightDrawY = (int) ((XSharp.__Usual) nMinRightDrawY + (oUsedBB.Height > 0 ? oUsedBB.Height : (XSharp.__Usual) 0));
						if (oUsedBB.Height > 0)
						{
							// Only groups with a positive height move Y and count as drawn: top
							// 490, height 100 and RowSpacing 5 put the next group at 385.
							nDrawY = (int) ((XSharp.__Usual) nDrawY - (oUsedBB.Height + this.oDrawerProperties.RowSpacing));
							nGroupCounter = nGroupCounter + 1;
						}
					}
				}
				// Adds twice the page-level BorderPadding to the X position when any group in the
				// column was shifted for padding.
				if (lHasBorders)
				{
					nDrawX = nDrawX + this.oDrawerProperties.GroupDrawerProperties.BorderPadding * 2;
				}
				// Moves X past this column's widest group plus ColumnSpacing and returns Y to the
				// top for the next column.
				if (!this.oDrawerProperties.DrawAllInFirstColumn)
				{
					nDrawX = nDrawX + (nMinRightDrawX + this.oDrawerProperties.ColumnSpacing);
					nMinRight = nMinRight + nMinRightDrawX;
					nDrawY = nTopDrawY;
				}
				// Keeps the tallest column height including gaps: 200 of content in 3 drawn groups
				// with RowSpacing 5 gives 210.
				nMinBottom = System.Math.Max(nMinBottom, nMinRightDrawY + (nGroupCounter > 1 ? (nGroupCounter - 1) * this.oDrawerProperties.RowSpacing : 0));
			}
			if (nColumns > 1)
			{
				// Column gaps are added once for each pair of adjacent columns: 3 columns with
				// spacing 10 add 20 to the width.
				nColumnSpacingTotal = this.oDrawerProperties.ColumnSpacing * (nColumns - 1);
			}
			else
			{
				nColumnSpacingTotal = 0;
			}
			nMinRight = nMinRight + nColumnSpacingTotal;
			this.oGUIElementCollection = new GUIElementCollection(aAllElements);
			if (nMinBottom == 0)
			{
				// With no drawn content the size is zero, which the scrollbar helper then
				// receives.
				this.oDrawSize = new VO.Dimension(0, 0);
			}
			else
			{
				// Height is the tallest column, with one RowSpacing per gap between its drawn groups,
				// plus top and bottom spacing. Content 300, TopSpacing 10, RowSpacing 5 and 4 groups
				// in one column give 300 + 15 + 20 = 335.
				this.oDrawSize = new VO.Dimension(nMinRight + 2 * this.oDrawerProperties.LeftRightSpacing , nMinBottom + 2 * this.oDrawerProperties.TopSpacing);
			}
			// Enabling and disabling by controls is skipped when lNotifySelectedCon is set;
			// SetFirstTabControl checks the same flag.
			if (!lNotifySelectedCon)
			{
				this.oGUIElementCollection.UpdateEnableDisableByControls();
			}
			// From here on, Load, Save, SetReadOnly and focus handling work against the collection
			// built above.
			lControlsDrawn = true;
			// Applies a read-only state that SetReadOnly may have stored before the controls
			// existed.
			this.oGUIElementCollection.SetReadOnly(lIsReadOnly);
			if (this.lLockWindowDuringLoad)
			{
				Library_XSharp.Functions.ShowNormalCursor();
			}
			this.lFillingData = false;
			// Since nTopDrawY is the canvas height less TopSpacing, this Y equals canvas height
			// minus draw height: a canvas of 500 and a height of 335 give 165.
			this.oDrawOrigin = new VO.Point(this.oDrawerProperties.LeftRightSpacing , nTopDrawY - this.oDrawSize.Height + this.oDrawerProperties.TopSpacing);
			if (this.lEnableScrollbars)
			{
				// A new helper is built on every draw, so it always uses the latest draw size.
				this.oScrollBarHelper = new ScrollBarHelper(this, this.oDrawSize);
				this.oScrollBarHelper.EnableScrollBars();
			}
			return;
		}

		public override XSharp.__Usual Resize([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] a)
		{
			VO.ResizeEvent oResizeEvent;
			oResizeEvent = (VO.ResizeEvent) XSharp.__Usual.ToObject((a != null && a.Length >= 1 ) ? a[ 0] :XSharp.__Usual._NIL );
			// The base resize runs before the helper adjusts scrolling to the new size.
			base.Resize(XSharp.__Usual.op_Implicit(oResizeEvent));
			if (!XSharp.RT.Functions.Empty(this.oScrollBarHelper))
			{
				this.oScrollBarHelper.HandleReSizeEvent(oResizeEvent);
			}
			return XSharp.__Usual._NIL;
		}

		public override XSharp.__Usual VerticalScroll([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] a)
		{
			VO.ScrollEvent oScrollEvent;
			XSharp.__Usual oScroll = (a != null && a.Length >= 1 ) ? a[ 0] :XSharp.__Usual._NIL ;
			oScrollEvent = (VO.ScrollEvent) XSharp.__Usual.ToObject(oScroll);
			if (!XSharp.RT.Functions.Empty(this.oScrollBarHelper))
			{
				// The helper scrolls the content first; the base handler then receives the same
				// event.
				this.oScrollBarHelper.HandleVerticalScrollEvent(oScrollEvent);
			}
			return base.VerticalScroll(oScroll);
		}

		public override XSharp.__Usual HorizontalScroll([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] a)
		{
			VO.ScrollEvent oScrollEvent;
			XSharp.__Usual oScroll = (a != null && a.Length >= 1 ) ? a[ 0] :XSharp.__Usual._NIL ;
			oScrollEvent = (VO.ScrollEvent) XSharp.__Usual.ToObject(oScroll);
			if (!XSharp.RT.Functions.Empty(this.oScrollBarHelper))
			{
				this.oScrollBarHelper.HandleHorizontalScrollEvent(oScrollEvent);
			}
			return base.HorizontalScroll(oScroll);
		}
        private ScrollBarHelper oScrollBarHelper;

		public override XSharp.__Usual EditChange([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] a)
		{
			GUIElement oUsedGUIElement;
			// EDITCHANGE editcontrol method
			XSharp.__Usual oCE = (a != null && a.Length >= 1 ) ? a[ 0] :XSharp.__Usual._NIL ;
			base.EditChange(oCE);
			VO.Control oControl;
			oControl = (VO.Control) XSharp.__Usual.ToObject(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oCE), "Control"));
			// Edits are ignored while data is being filled, and events without a control are
			// dropped.
			if (XSharp.__Usual.__InexactNotEquals(XSharp.__Usual.op_Implicit(this), XSharp.__Usual._NIL) && !this.lFillingData && oControl != null)
			{
				oUsedGUIElement = this.oGUIElementCollection.GetGUIElementFromControl(oControl);
				// A RightSLE counts only when the control reports a changed value and maps to an
				// element; any other control is passed on even if no element matches.
				if (XSharp.RT.Functions.IsInstanceOf(oControl, "RightSLE"))
				{
					if (oControl.ValueChanged && !XSharp.RT.Functions.Empty((object) oUsedGUIElement))
					{
						ControlValueHasChanged(oUsedGUIElement);
					}
				}
				else
				{
					ControlValueHasChanged(oUsedGUIElement);
				}
			}
			return XSharp.__Usual._NIL;
		}

		public override bool Export2Excel()
		{
			ExcelWriter oWriter;
			oWriter = new ExcelWriter();
			if (!oWriter.Start())
			{
				return false;
			}
			// Header style 14 is passed through to the export; the workbook is shown only if
			// writing succeeds.
			if (!DoExport2Excel(oWriter, 14))
			{
				return false;
			}
			oWriter.Show();
			return true;
		}

		public override bool DoExport2Excel(ExcelListWriter oWriter, int nHeaderStyle)
		{
			try 
			{
				((ExcelWriter) oWriter).WriteGUIElements(this.oGUIElementCollection.GUIElements, this.Caption, this.oProject);
			}
			catch (Integration.Office.ExcelWrapperException e)
			{
				new VO.ErrorBox(XSharp.__Usual._NIL, e.Message).Show();
				return false;
			}
			return true;
		}

		public override bool Export2Word()
		{
			WordWriter oWriter;
			oWriter = new WordWriter();
			if (!oWriter.Start())
			{
				return false;
			}
			if (!DoExport2Word(oWriter, 0))
			{
				return false;
			}
			oWriter.Show();
			return true;
		}

		public override bool DoExport2Word(WordListWriter oWriter, int nHeaderStyle)
		{
			((WordWriter) oWriter).WriteGUIElements(this.oGUIElementCollection.GUIElements, this.Caption, this.oProject);
			return true;
		}

		public override XSharp.__Usual ListBoxSelect([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] a)
		{
			// ListBoxSelect Event Method for Class DynamicFlagWindow
			XSharp.__Usual oCE = (a != null && a.Length >= 1 ) ? a[ 0] :XSharp.__Usual._NIL ;
			base.ListBoxSelect(oCE);
			if (!XSharp.RT.Functions.Empty(oCE) && !XSharp.RT.Functions.Empty(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oCE), "Control")))
			{
				// A selection is treated as an edit only when the list control reports that its
				// value actually changed.
				if ((bool) XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oCE), "Control")), "ValueChanged"))
				{
					ControlValueHasChanged(this.oGUIElementCollection.GetGUIElementFromControl((VO.Control) XSharp.__Usual.ToObject(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oCE), "Control"))));
				}
			}
			return XSharp.__Usual._NIL;
		}

		protected object oMouseControl;

		public override unsafe bool Load(Classes.FieldDataManager oFieldDataManager, bool lForceReload)
		{
			XSharp.__Array aFlagData;
			if (!XSharp.RT.Functions.Empty((object) this.oLoadedItem) && (object) this.oLoadedItem == (object) oFieldDataManager.Item && !lForceReload)
			{
				return true;
			}
			if (!lControlsDrawn)
			{
				// Before controls exist there is nothing to fill; returning true without setting
				// oLoadedItem lets a later call load the item.
				return true;
			}
			if (XSharp.RT.Functions.Empty(oFieldDataManager))
			{
				return false;
			}
			if (this.lLockWindowDuringLoad)
			{
				Library_XSharp.Functions.ShowWaitCursor();
				// Window painting is suspended during the fill and released with a null handle
				// after the data is loaded.
				VOWin32APILibrary.Functions.LockWindowUpdate(this.Handle());
			}
			this.oLoadedItem = oFieldDataManager.Item;
			this.oFDM = oFieldDataManager;
			lFillingData = true;
			// Elements are cleared first so that values from a previously loaded item do not
			// remain where the new item has no data.
			this.oGUIElementCollection.ClearAll();
			this.lHasChanged = false;
			// With the dynamic gui, we need to get all the flag data from the passed database item.
			// For this, we can parse the flag no
			aFlagData = this.oFDM.Get(this.cFlagNo);
			if (!this.oGUIElementCollection.LoadFromDynamicFieldData(aFlagData))
			{
				// With a cache filter some elements may never have been created, so a failed match
				// is not reported as an error.
				if (this.oDynamicCacheFilter == null)
				{
					Library_XSharp.Functions.ErrorMsgBox("Unable to fill", "Unable to find GUI element corresponding to data", this);
				}
			}
			if (this.lLockWindowDuringLoad)
			{
				Library_XSharp.Functions.ShowNormalCursor();
				VOWin32APILibrary.Functions.LockWindowUpdate(null);
			}
			this.lFillingData = false;
			// Reset again after filling, so any change recorded during the load is discarded.
			this.lHasChanged = false;
			return true;
		}

		public override XSharp.__Usual QueryClose([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] a)
		{
			if (this.lHasChanged)
			{
				// A deleted item is never offered for saving; declining the prompt, or a deleted
				// item, reloads the data and discards edits.
				if ((XSharp.RT.Functions.Empty((object) this.oFDM.Item) || !this.oFDM.Item.IsDeleted) && Library_XSharp.Functions.YesNoBox(Languages.Language.GetLang("LANG_DATA_CHANGED_CAPTION") , Languages.Language.GetLang("LANG_DATA_CHANGED_DESC") , this))
				{
					if (!Save())
					{
						// A failed save returns false, which keeps the page open.
						return false;
					}
				}
				else
				{
					Load(this.oFDM, true);
				}
			}
			return true;
		}

		public override bool Save([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] a)
		{
			bool lSave;
			if (!this.lControlsDrawn || this.lIsReadOnly)
			{
				// Nothing is written before drawing or on a read-only page, and this still counts
				// as success.
				return true;
			}
			if (XSharp.RT.Functions.Empty(this.oFDM))
			{
				Library_XSharp.Functions.ErrorMsgBox("" , "DynamicFlagWindow:Save() - unable to save using empty field data manager." , this);
				return false;
			}
			// Element values are first copied into the manager, then only this flag's data is
			// saved.
			this.oGUIElementCollection.SaveToManager(this.oFDM);
			lSave = this.oFDM.Save(this.cFlagNo);
			// The changed state is cleared only when saving succeeds, so a failed save still
			// prompts on close.
			this.lHasChanged = this.lHasChanged && !lSave;
			return lSave;
		}

		public override void SetReadOnly(bool lValue)
		{
			// a disabled flag is always read-only
			if (!this.oFlagCache.Enabled)
			{
				// A disabled flag overrides the requested value, so read-only cannot be switched
				// off for it.
				lValue = true;
			}
			this.lIsReadOnly = lValue;
			// Before drawing, the value is only stored; DrawControls applies it once the
			// collection exists.
			if (this.lControlsDrawn)
			{
				this.oGUIElementCollection.SetReadOnly(lValue);
			}
		}

		public override void SetFirstTabControl([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] a)
		{
			if (!this.lNotifySelectedCon)
			{
				// Delegated to the collection, which decides which element's control gets focus
				// first.
				this.oGUIElementCollection.SetFirstTabControl();
			}
		}

		public virtual void ShowButton(XSharp.__Symbol sButtonSymbol, bool lShow)
		{
			// for buttons that are not visible per default
			VO.PushButton oButton;
			uint nButtonCount;
			uint i;
			nButtonCount = XSharp.RT.Functions.ALen(this.aButtons);
			for (i = 1U; i <= nButtonCount; i++)
			{
				oButton = (VO.PushButton) XSharp.__Usual.ToObject(this.aButtons[(int) (i - 1)]);
				// Every button whose hyperlabel NameSym equals the symbol is shown or hidden, not
				// just the first match.
				if ((XSharp.__Symbol) XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oButton.HyperLabel), "NameSym") == sButtonSymbol)
				{
					if (lShow)
					{
						oButton.Show();
					}
					else
					{
						oButton.Hide();
					}
				}
			}
}
}
}
