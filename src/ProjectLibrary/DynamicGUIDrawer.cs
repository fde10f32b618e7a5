/*
 * Lays out and draws rows of dynamic GUI elements onto a window, either from element arrays given
 * directly or from cached flag, group, group-element and field definitions. The Add methods build
 * aGUIElements, a list of rows where each row is an array of GUIElement objects. Draw measures
 * every row into aRowHeights, splits rows into one or more vertical columns and calls _DrawColumn
 * for each, which places elements downward by decreasing Y. Draw then adds an optional heading or
 * group border and keeps the resulting bounding box in oBB for Size. The width getters run a
 * separate measuring pass that caches its results per label column.
 */
using System;
using System.Collections.Generic;
using XSharp;
using VO;
using Domain.DynGui;
using Torvoza.Galtenix.ProjectLibrary;
using static XSharp.RT.Functions;

public class DynamicGUIDrawer
{
	/// <summary>
	/// Lets a drawer be passed wherever an XSharp usual value is expected, such as in element
	/// arrays or late-bound calls.
	/// </summary>
	public static implicit operator XSharp.__Usual(DynamicGUIDrawer o) => new XSharp.__Usual(o);

	/// <summary>
	/// One entry per row, and each row is an __Array of GUIElement objects. Draw may insert a
	/// heading row at the front.
	/// </summary>
	protected __Array aGUIElements;
	/// <summary>
	/// Filled only by AddGroupCacheOnlyData, which replaces it on each call. It holds the group
	/// element caches that passed the filter but had no data.
	/// </summary>
	protected __Array aNotAddedGEC;
	/// <summary>
	/// Filled by Draw with one entry per row of aGUIElements, in the same order. _DrawColumn reads
	/// it, so Draw must have run before _DrawColumn is called directly.
	/// </summary>
	protected __Array aRowHeights; // height of each row - to ease calculations for multiple columns
	/// <summary>
	/// Assigned only by Draw, so Size has no value to read before the first Draw.
	/// </summary>
	protected BoundingBox oBB;
	protected GroupBox oGroupBorder; // border of groupelement - needed to call groupbox:hide() and groupbox:show(), since the groupelement is one big groupbox and the actual controls are located above, they would disappear behind the border
	/// <summary>
	/// Shared with every element that is drawn, and changed in place by AddGroupCache and
	/// AddGroupCacheOnlyData when a framed group turns on the border.
	/// </summary>
	protected DrawerProperties oProperties;

	private uint nMaxLabelWidth; // maximum width of the label column -> must be updated by _CalculateSizes() before querying it anywhere
	private uint nMaxElemsWidthNoLabel; // maximum width of all elements in rows which have no label; to be calculated by _CalculateSizes before use!
	private uint nMaxElemsWidthHasLabel; // maximum width of all elements in rows which have a label; to be calculated by _CalculateSizes before use!
	private uint nPreviouslyCalculatedLabelColumn; // if set to a number <> 0, the sizes have been calculated for this column

	/// <summary>
	/// The optional first argument is a DrawerProperties object. Without it, the drawer uses a new
	/// default DrawerProperties.
	/// </summary>
	public DynamicGUIDrawer(params __Usual[] args)
	{
		int nPCount = args == null ? 0 : args.Length;
		__Usual oDrawerProperties = nPCount >= 1 ? args[0] : __Usual._NIL;

		Default(ref oDrawerProperties, new __Usual(new DrawerProperties()));
		oProperties = (DrawerProperties)__Usual.ToObject(oDrawerProperties);
		aGUIElements = new __Array();
	}

	public virtual __Array DataGUIElements
	{
		// Returns a new flat array built on each read. It walks the rows in order and keeps every
		// element that is not a GUIElementFixedText, so plain labels are left out.
		get
		{
			// all elements except fixed texts
			__Array aTempDGUIE = new __Array();
			uint nRows = ALen(aGUIElements);
			for (uint i = 1; i <= nRows; i++)
			{
				__Array aRow = (__Array)aGUIElements[(int)i - 1];
				uint nCols = ALen(aRow);
				for (uint j = 1; j <= nCols; j++)
				{
					if (!(__Usual.ToObject(aRow[(int)j - 1]) is GUIElementFixedText))
					{
						AAdd(aTempDGUIE, aRow[(int)j - 1]);
					}
				}
			}

			return aTempDGUIE;
		}
	}

	public virtual DrawerProperties DrawerProperties
	{
		get
		{
			return oProperties;
		}
		set
		{
			oProperties = value;
		}
	}

	public virtual GroupBox GroupBorder
	{
		get
		{
			return oGroupBorder;
		}
	}

	public virtual __Array GUIElements
	{
		get
		{
			return aGUIElements;
		}
	}

	public virtual __Array NotAddedGroupElementCaches
	{
		get
		{
			return aNotAddedGEC;
		}
	}

	public virtual Dimension Size
	{
		get
		{
			// oBB.Size is stored as a usual, so it is unwrapped and cast to Dimension.
			return (Dimension)__Usual.ToObject(oBB.Size);
		}
	}

	/// <summary>
	/// Fills the three width fields for the given label column. Only a fixed text that stands in
	/// that column counts as a label, and it adds to nMaxLabelWidth. Every other element adds to
	/// its row width, plus the horizontal spacing unless it stands in the label column. Example
	/// with spacing 5 and label column 1: a row of label 80, text 120 and button 60 gives label
	/// width 80 and row width 5+120+5+60 = 190.
	/// </summary>
	private void _CalculateSizes(Window oWin, uint nLabelColumn)
	{
		// The cached result is reused only when a non-zero label column is asked for twice in a
		// row. A label column of 0 always recalculates.
		if (nLabelColumn != 0 && nPreviouslyCalculatedLabelColumn == nLabelColumn)
		{
			return;
		}

		// Text sizes are measured with the window font, so a window that has none gets the default
		// font of a throwaway FixedText control.
		if (Empty(oWin.Font))
		{
			FixedText oFixedText = new FixedText(new __Usual(oWin), -1, new __Usual(new Point()), new __Usual(new Dimension()), "");
			oWin.Font = oFixedText.ControlFont;
		}

		nMaxLabelWidth = 0;
		nMaxElemsWidthNoLabel = 0;
		nMaxElemsWidthHasLabel = 0;

		uint nRows = ALen(aGUIElements);
		for (uint nRow = 1; nRow <= nRows; nRow++)
		{
			int nRowWidth = 0;
			bool lHasLabel = false;
			__Array aRow = (__Array)aGUIElements[(int)nRow - 1];
			uint nCols = ALen(aRow);
			for (uint nCol = 1; nCol <= nCols; nCol++)
			{
				GUIElement oElem = (GUIElement)__Usual.ToObject(aRow[(int)nCol - 1]);
				// Only fixed texts, multi-line elements and radio elements are measured here.
				// Other element types keep whatever Size they already have.
				if (oElem is GUIElementFixedText)
				{
					((GUIElementFixedText)oElem).CalculateSize(oWin, 0);
				}
				else if (oElem is GUIElementMultiLine)
				{
					((GUIElementMultiLine)oElem).CalculateSize(oWin, oProperties);
				}
				else if (oElem is GUIElementRadio)
				{
					((GUIElementRadio)oElem).CalculateSize(oWin);
				}

				int nElemWidth = oElem.Size.Width;
				if (nCol == nLabelColumn && oElem is GUIElementFixedText)
				{
					nMaxLabelWidth = (uint)Math.Max(nMaxLabelWidth, nElemWidth);
					lHasLabel = true;
				}
				else
				{
					if (nCol != nLabelColumn)
					{
						nRowWidth = nRowWidth + oProperties.HorizontalSpacingBetweenElements;
					}
					nRowWidth = nRowWidth + oElem.Size.Width;
				}
			}

			// The widest row goes into the bucket for rows with a label or into the bucket for
			// rows without one, so the two kinds can be combined later in GetCalculatedWidth.
			if (lHasLabel)
			{
				nMaxElemsWidthHasLabel = (uint)Math.Max(nMaxElemsWidthHasLabel, nRowWidth);
			}
			else
			{
				nMaxElemsWidthNoLabel = (uint)Math.Max(nMaxElemsWidthNoLabel, nRowWidth);
			}
		}

		nPreviouslyCalculatedLabelColumn = nLabelColumn;
	}

	/// <summary>
	/// Draws rows nElemStart to nElemEnd (1-based and inclusive) as one block starting at oPoint,
	/// with each row going lower by decreasing Y. nNoColsToAlign element columns are aligned across
	/// rows. Any further elements in a row flow to the right after the last aligned column. Debug
	/// entries are appended to aDebug only when lDebug is set. The result is the block's bounding
	/// box, with its origin at the bottom left.
	/// </summary>
	public virtual BoundingBox _DrawColumn(Window oWin, Point oPoint, uint nNoColsToAlign, uint nElemStart, uint nElemEnd, bool lDebug, __Array aDebug)
	{
		int nStartX = oPoint.X;
		int nStartY = oPoint.Y;
		int nX;
		int nY = 0;
		int nExtraX;
		int nMaxRight = 0;
		int nMaxColWidth;
		int nRowHeight;
		uint nColsWidth = 0;

		// A fixed width from oProperties.ColumnWidth overrides the measured width for each element
		// column it covers.
		if (!Empty(oProperties.ColumnWidth))
		{
			nColsWidth = ALen(oProperties.ColumnWidth);
		}

		nX = nStartX;
		for (uint nCol = 1; nCol <= nNoColsToAlign; nCol++)
		{
			nMaxColWidth = 0;
			nY = nStartY;
			for (uint nRow = nElemStart; nRow <= nElemEnd; nRow++)
			{
				// Row heights come from aRowHeights, which Draw fills, so this method depends on
				// Draw having run first.
				nRowHeight = (int)aRowHeights[(int)nRow - 1];
				__Array aRow = (__Array)aGUIElements[(int)nRow - 1];
				uint nRowElems = ALen(aRow);
				// Rows with fewer elements than the current column are skipped for this column,
				// but nY still moves down for them further below.
				if (nRowElems >= nCol)
				{
					GUIElement oElem = (GUIElement)__Usual.ToObject(aRow[(int)nCol - 1]);
					if (Empty(oElem.OwnerAlignment) && !Empty(oProperties.DefaultOwnerAlignment))
					{
						oElem.OwnerAlignment = oProperties.DefaultOwnerAlignment;
					}

					// last control of the row fills the remaining group width
					if (nCol == nRowElems && !Empty(oProperties.GroupWidth) && oElem.CanAssignWidth)
					{
						// The last element is stretched so the row reaches exactly GroupWidth from
						// the block start. Example: GroupWidth 300 with the element at x offset
						// 220 gives a width of 80. A result of zero or less is replaced by a
						// minimal width of 3.
						int nWidth = oProperties.GroupWidth - (nX - nStartX);
						if (nWidth <= 0)
						{
							nWidth = 3;
						}
						oElem.Width = nWidth;
						if (!Empty(oProperties.GroupWidthLastControlOwnerAlignment))
						{
							oElem.OwnerAlignment = oProperties.GroupWidthLastControlOwnerAlignment;
						}
					}

					// An element without a size, or with a zero height, is treated as 20 high for
					// centering.
					int nElemHeight = 20;
					if (oElem.Size != null && !Empty(oElem.Size.Height))
					{
						nElemHeight = oElem.Size.Height;
					}

					int nElemY = nY;
					// An element shorter than its row is moved down by half the difference so that
					// it sits centered in the row. Example: row 30, element 20 gives 5 lower.
					// Elements in the first column stay at the row top.
					if (nElemHeight < nRowHeight && nCol > 1)
					{
						nElemY = nElemY - (nRowHeight - nElemHeight) / 2;
					}

					oElem.DrawerProperties = oProperties;
					oElem.Draw(oWin, new Point(nX, nElemY));

					if (lDebug)
					{
						AAdd(aDebug, new __Array(new __Usual[] {
							new __Usual(oElem),
							new __Usual(new BoundingBox(new __Usual(new Point(nX, nElemY - oElem.Size.Height)), new __Usual(oElem.Size))),
							new __Usual(new Color(2)) }));
					}

					// Multi-line elements, headers and radio elements of Type 1 are drawn but do
					// not widen their column. The other elements in the column decide where the
					// next column starts.
					bool lCountsForColumnWidth = true;
					if (oElem is GUIElementMultiLine)
					{
						lCountsForColumnWidth = false;
					}
					else if (oElem is GUIElementRadio)
					{
						if (((GUIElementRadio)oElem).Type == 1)
						{
							lCountsForColumnWidth = false;
						}
					}
					else if (oElem is GUIElementHeader)
					{
						lCountsForColumnWidth = false;
					}

					if (lCountsForColumnWidth)
					{
						nMaxColWidth = Math.Max(nMaxColWidth, oElem.Size.Width);
					}
					// nMaxRight also counts elements that do not widen the column, so the returned
					// box still covers them.
					nMaxRight = Math.Max(nMaxRight, oElem.Size.Width + nX);

					// all remaining elements of the row are placed in the last column
					if (nCol == nNoColsToAlign && nRowElems > nCol)
					{
						// The extra elements start one spacing after the element in the last
						// aligned column and are placed left to right, each followed by one
						// spacing.
						nExtraX = nX + oElem.Size.Width + oProperties.HorizontalSpacingBetweenElements;
						for (uint nExtraCol = nCol + 1; nExtraCol <= nRowElems; nExtraCol++)
						{
							oElem = (GUIElement)__Usual.ToObject(aRow[(int)nExtraCol - 1]);
							if (Empty(oElem.OwnerAlignment) && !Empty(oProperties.DefaultOwnerAlignment))
							{
								oElem.OwnerAlignment = oProperties.DefaultOwnerAlignment;
							}

							if (nExtraCol == nRowElems && !Empty(oProperties.GroupWidth) && oElem.CanAssignWidth)
							{
								// This is the same stretch to GroupWidth as for aligned columns,
								// except that a width of exactly 0 is kept here and only negative
								// widths become 3.
								int nWidth = oProperties.GroupWidth - (nExtraX - nStartX);
								if (nWidth < 0)
								{
									nWidth = 3;
								}
								oElem.Width = nWidth;
								if (!Empty(oProperties.GroupWidthLastControlOwnerAlignment))
								{
									oElem.OwnerAlignment = oProperties.GroupWidthLastControlOwnerAlignment;
								}
							}

							nElemHeight = 20;
							if (oElem.Size != null && !Empty(oElem.Size.Height))
							{
								nElemHeight = oElem.Size.Height;
							}

							nElemY = nY;
							if (nElemHeight < nRowHeight && nExtraCol > 1)
							{
								nElemY = nElemY - (nRowHeight - nElemHeight) / 2;
							}

							oElem.DrawerProperties = oProperties;
							oElem.Draw(oWin, new Point(nExtraX, nElemY));

							if (lDebug)
							{
								AAdd(aDebug, new __Array(new __Usual[] {
									new __Usual(oElem),
									new __Usual(new BoundingBox(new __Usual(new Point(nExtraX, nElemY - oElem.Size.Height)), new __Usual(oElem.Size))),
									new __Usual(new Color(2)) }));
							}

							nExtraX = nExtraX + (oElem.Size.Width + oProperties.HorizontalSpacingBetweenElements);
						}
						// Removes the spacing added after the last extra element, so that
						// nMaxRight ends at that element's right edge.
						nExtraX = nExtraX - oProperties.HorizontalSpacingBetweenElements;
						nMaxRight = Math.Max(nMaxRight, nExtraX);
					}
				}
				// Moves down by the row height plus the row spacing. This happens even when the
				// row had no element in this column, so rows line up across all columns.
				nY = nY - (nRowHeight + oProperties.VerticalSpacingBetweenRows);
			}

			if (nColsWidth >= nCol)
			{
				// A configured column width always advances nX. A measured width advances it only
				// when some element in the column counted, so a column with nothing counting takes
				// no space.
				nX = nX + (int)oProperties.ColumnWidth[(int)nCol - 1] + oProperties.HorizontalSpacingBetweenElements;
			}
			else if (nMaxColWidth > 0)
			{
				nX = nX + (nMaxColWidth + oProperties.HorizontalSpacingBetweenElements);
			}
		}

		// Undoes the trailing horizontal spacing and the trailing row spacing. Example: start Y
		// 100 with rows of 20 and 30 and row spacing 5 gives nY 100 → 75 → 40, then 45, so the
		// height is 55.
		nX = nX - oProperties.HorizontalSpacingBetweenElements;
		nY = nY + oProperties.VerticalSpacingBetweenRows;
		nMaxRight = Math.Max(nMaxRight, nX);

		return new BoundingBox(new __Usual(new Point(nStartX, nY)), new __Usual(new Dimension(nMaxRight - nStartX, nStartY - nY)));
	}

	/// <summary>
	/// Appends one row and accepts several forms of input. A string becomes a leading fixed-text
	/// label, either alone, before one GUIElement, or put in front of an array of elements. A
	/// single GUIElement becomes a one-element row, and an array is stored as the row itself.
	/// Unknown input writes debug output and returns null instead of the drawer.
	/// </summary>
	public virtual DynamicGUIDrawer Add(params __Usual[] args) // with 2 arguments variation
	{
		int nPCount = args == null ? 0 : args.Length;
		__Usual u1 = nPCount >= 1 ? args[0] : __Usual._NIL;
		__Usual u2 = nPCount >= 2 ? args[1] : __Usual._NIL;
		string cFT = "";

		GUIElement oElem;
		__Array aElem;
		if (IsString(u1))
		{
			cFT = (string)u1;
			oElem = new GUIElementFixedText(cFT);
			if (Empty(u2))
			{
				aElem = new __Array(new __Usual[] { new __Usual(oElem) });
			}
			else if (IsObject(u2) && __Usual.ToObject(u2) is GUIElement) // if u2 is one of the derivates of GUIELEMENT -> make array out of it
			{
				aElem = new __Array(new __Usual[] { new __Usual(oElem), u2 });
			}
			else if (IsArray(u2))
			{
				// The caller's array itself becomes the row, and the label is put into it at the
				// front. AAdd grows the array by one slot, and AIns then shifts everything right
				// so that slot 1 is free.
				aElem = (__Array)u2;
				AAdd(aElem, __Usual._NIL);
				AIns(aElem, 1);
				aElem[0] = new __Usual(oElem);
			}
			else
			{
				Library_XSharp.Functions.DebugOutput("DynamicGUIDrawer:Add() unable to add. Param 2 unknown");
				return null;
			}
		}
		else if (IsObject(u1) && __Usual.ToObject(u1) is GUIElement)
		{
			aElem = new __Array(new __Usual[] { u1 });
		}
		else if (IsArray(u1))
		{
			// The array is stored as given, not copied, so later changes to it by the caller show
			// in this row.
			aElem = (__Array)u1;
		}
		else
		{
			Library_XSharp.Functions.DebugOutput("DynamicGUIDrawer:Add() unable to add. Param 1 unknown");
			return null;
		}

		AAdd(aGUIElements, aElem);
		// The drawer itself is returned, so rows can be added in a chain.
		return this;
	}

	/// <summary>
	/// Adds a level-1 header for the flag when the filter allows it, or when there is no filter. It
	/// then adds every group of every column in column order, with group headers added as elements
	/// rather than as a border. Each group still applies the filter itself.
	/// </summary>
	public virtual void AddFlagCache(FlagCache oFlagCache, IDynamicCacheFilter oFilter, Window oWindow, bool lAddCheckBoxBeforeLabel)
	{
		if (oFilter == null || oFilter.Include(oFlagCache))
		{
			this.Add(new __Usual(new GUIElementHeader(oFlagCache.Label, GUIElementHeaderStyle.Header1)));
		}
		foreach (IList<GroupCache> oColumn in oFlagCache.Columns)
		{
			foreach (GroupCache oGroupCache in oColumn)
			{
				AddGroupCache(oGroupCache, oFilter, oWindow, true, lAddCheckBoxBeforeLabel);
			}
		}
	}

	/// <summary>
	/// A framed group gets either a level-2 header row or the drawer-wide border settings. The
	/// border settings change oProperties and so apply to the whole drawer. Each group element that
	/// the filter allows then becomes one row through AddGroupElementCache.
	/// </summary>
	public virtual void AddGroupCache(GroupCache oGroupCache, IDynamicCacheFilter oFilter, Window oWindow, bool lAddGroupHeaderAsGuiElement, bool lAddCheckBoxBeforeLabel)
	{
		if (oGroupCache == null)
		{
			return;
		}

		if (oGroupCache.IsFramed)
		{
			if (lAddGroupHeaderAsGuiElement)
			{
				// The header is added only when the group has a label and the filter allows it.
				if (!Empty(oGroupCache.Label) && (oFilter == null || oFilter.Include(oGroupCache)))
				{
					this.Add(new __Usual(new GUIElementHeader(oGroupCache.Label, GUIElementHeaderStyle.Header2)));
				}
			}
			else
			{
				oProperties.DrawBorder = true;
				oProperties.BorderLabel = oGroupCache.Label;
			}
		}

		foreach (GroupElementCache oGroupElementCache in oGroupCache.GroupElements)
		{
			if (oFilter == null || oFilter.Include(oGroupElementCache))
			{
				AddGroupElementCache(oGroupElementCache, oWindow, lAddCheckBoxBeforeLabel);
			}
		}
	}

	/// <summary>
	/// Like AddGroupCache, but it adds only the elements for which the field data manager reports
	/// data. Elements that pass the filter but have no data are collected in aNotAddedGEC. Those
	/// rows never get the checkbox column. A framed group always uses the border settings here and
	/// never a header row.
	/// </summary>
	public virtual void AddGroupCacheOnlyData(GroupCache oGroupCache, Torvoza.Galtenix.Classes.FieldDataManager oFieldDataManager, IDynamicCacheFilter oFilter, Window oWindow)
	{
		// Reset before the argument checks, so even a call that returns early leaves an empty
		// array.
		this.aNotAddedGEC = new __Array();
		if (oGroupCache == null)
		{
			Library_XSharp.Functions.DebugOutput("WARNING: Empty groupcache - correct cache?");
			return;
		}

		if (oFieldDataManager == null)
		{
			Library_XSharp.Functions.DebugOutput("ERROR: FieldDataManager must be passed in order to include/exclude fields");
			return;
		}
		foreach (GroupElementCache oGroupElementCache in oGroupCache.GroupElements)
		{
			if (oFilter == null || oFilter.Include(oGroupElementCache))
			{
				if (oFieldDataManager.ContainsDataOfGroupElement(oGroupElementCache))
				{
					AddGroupElementCache(oGroupElementCache, oWindow);
				}
				else
				{
					AAdd(this.aNotAddedGEC, new __Usual(oGroupElementCache));
				}
			}
		}
		if (oGroupCache.IsFramed)
		{
			this.oProperties.DrawBorder = true;
			this.oProperties.BorderLabel = oGroupCache.Label;
		}
	}

	public virtual __Array AddGroupElementCache(GroupElementCache oGEC, Window oWindow)
	{
		return AddGroupElementCache(oGEC, oWindow, false);
	}

	/// <summary>
	/// Builds one row for a group element and appends it through Add. The row holds the element
	/// label, then for each field an optional label, the control and an optional trailing label. An
	/// optional remove button goes at the end and an optional checkbox or spacer at the front. The
	/// same array is returned, so changes to it also change the stored row. A null group element
	/// returns an empty array and adds nothing.
	/// </summary>
	public virtual __Array AddGroupElementCache(GroupElementCache oGEC, Window oWindow, bool lAddCheckBoxBeforeLabel)
	{
		FieldCache oFirstField = null;
		string cSQLValType = "";
		string cFT = "";
		string cCaption = "";

		if (oGEC == null)
		{
			return new __Array();
		}

		__Array aGUIElems = new __Array();
		GUIElement oGUIElem = null;
		GUIElementFixedText oLabel, oLabel2;
		Dimension oDimension;
		bool lInsertGEC;
		int nDigits, nDecimals, nWordWrapType;

		bool lAnyElementEnabled = false;

		// The element label goes into the row only once, before the first field that yields a
		// control, and only if lInsertGEC is still true at that point.
		GUIElementFixedText oFixedTextGEC = new GUIElementFixedText(oGEC.Label);
		oFixedTextGEC.GroupElementCache = oGEC;
		oFixedTextGEC.OwnerAlignment = oGEC.OwnerAlignment; // also label of groupelement must be aligned

		lInsertGEC = true;
		foreach (FieldCache oFieldCache in oGEC.Fields)
		{
			if (oFirstField == null)
			{
				oFirstField = oFieldCache;
			}
			// The database type code chosen here selects which kind of control the field becomes
			// in the branches below.
			cSQLValType = Infrastructure.FieldDataTypeHelper.GetFieldDatabaseValue(oFieldCache.Type);

			cCaption = oFieldCache.Description;
			oLabel = null;
			oLabel2 = null;
			oGUIElem = null;
			if (oFieldCache.LabelShow == 1)
			{
				oLabel = new GUIElementFixedText(oFieldCache.Label);
				oLabel.OwnerAlignment = oFieldCache.OwnerAlignment;
			}

			// Width and height give the full size, and a width alone gets a height of 20. With no
			// width the dimension stays null and the control uses its own default.
			if (oFieldCache.Width > 0 && oFieldCache.Height > 0)
			{
				oDimension = new Dimension(oFieldCache.Width, oFieldCache.Height);
			}
			else if (oFieldCache.Width > 0)
			{
				oDimension = new Dimension(oFieldCache.Width, 20);
			}
			else
			{
				oDimension = null;
			}

			if (cSQLValType == "B") // Button
			{
				oGUIElem = new GUIElementButton(oFieldCache.GuiText, oFieldCache.GuiNumber, oFieldCache.DefaultText, cCaption, new __Usual(oDimension));
			}
			else if (cSQLValType == "C") // Text
			{
				oGUIElem = new GUIElementText(new __Usual(oDimension), cCaption);
			}
			else if (cSQLValType == "l") // Logical
			{
				oGUIElem = new GUIElementLogical(oFieldCache.GuiLogic, cCaption);
			}
			else if (cSQLValType == "P") // Date
			{
				oGUIElem = new GUIElementDateTimePicker(cCaption, oFieldCache.GuiNumber, __Usual._NIL, new __Usual(oDimension));
			}
			else if (cSQLValType == "d") // Decimal
			{
				cFT = oFieldCache.GuiText;
				oGUIElem = new GUIElementFixedText(cFT, new __Usual(oDimension), cCaption, oFieldCache.GuiLogic);
			}
			else if (cSQLValType == "N") // Numeric
			{
				if (!Empty(oFieldCache.GuiText))
				{
					try
					{
						// Reads the numeric picture as digits and decimals. Example: "{7,2}" is
						// trimmed to "7,2", giving 7 digits and 2 decimals, while "5" gives 5
						// digits and the default 2 decimals. Text that does not parse shows an
						// error box and falls back to 7 and 2.
						string cSize = oFieldCache.GuiText.Trim("{}".ToCharArray()); // remove optional brackets
						int nInd = cSize.IndexOf(",");
						if (nInd > 0)
						{
							nDigits = Convert.ToInt32(cSize.Substring(0, nInd));
							nDecimals = Convert.ToInt32(cSize.Substring(nInd + 1));
						}
						else
						{
							nDigits = Convert.ToInt32(cSize);
							nDecimals = 2;
						}
					}
					catch (FormatException)
					{
						Library_XSharp.Functions.ErrorMsgBox("", string.Format("{0}: {1}\n{2}", Languages.Language.GetLang("LANG_FIELD"), oFieldCache.No, Languages.Language.GetLang("LANG_INVALID_NUMMERICPICTURE")), oWindow);
						nDigits = 7;
						nDecimals = 2;
					}
				}
				else
				{
					nDigits = 7;
					nDecimals = 2;
				}

				oGUIElem = new GUIElementNumeric(nDigits, nDecimals, __Usual._NIL, new __Usual(oDimension), cCaption);
			}
			else if (cSQLValType == "R") // Radio
			{
				if (oFieldCache.GuiNumber == 2 || oFieldCache.GuiNumber == 3) // radio
				{
					oGUIElem = new GUIElementRadio(Library_XSharp.Functions.ToVoArray(oFieldCache.DataEnum), "", oFieldCache.GuiLogic, oFieldCache.GuiText, oFieldCache.GuiNumber, cCaption);
				}
				else if (oFieldCache.GuiNumber == 4) // combobox
				{
					if (oFieldCache.GuiLogic)
					{
						oGUIElem = new GUIElementComboBox(Library_XSharp.Functions.ToVoArray(oFieldCache.DataEnum), 5, new __Usual(oDimension), cCaption);
					}
					else
					{
						oGUIElem = new GUIElementComboBox(Library_XSharp.Functions.ToVoArray(oFieldCache.DataEnum), 4, new __Usual(oDimension), cCaption);
					}
				}
				else if (oFieldCache.GuiNumber == 6 || oFieldCache.GuiNumber == 7) // ListBox (Single)
				{
					oGUIElem = new GUIElementComboBox(Library_XSharp.Functions.ToVoArray(oFieldCache.DataEnum), oFieldCache.GuiNumber, new __Usual(oDimension), cCaption);
				}
				else
				{
					// Any other GuiNumber builds a radio element that carries the group element
					// label itself, so the separate element label is not inserted.
					oGUIElem = new GUIElementRadio(Library_XSharp.Functions.ToVoArray(oFieldCache.DataEnum), oGEC.Label, oFieldCache.GuiLogic, oFieldCache.GuiText, 1, cCaption);

					lInsertGEC = false;
				}
			}
			else if (cSQLValType == "D" || cSQLValType == "X") // Memo
			{
				// With GuiLogic set, the group element label becomes the multi-line control's own
				// text instead of a separate row label.
				if (oFieldCache.GuiLogic)
				{
					cFT = oGEC.Label;
					lInsertGEC = false;
				}
				else
				{
					cFT = "";
				}

				if (Empty(oGEC.Label))
				{
					lInsertGEC = false;
				}

				// A GuiNumber of 0 is replaced with word-wrap type 1.
				nWordWrapType = oFieldCache.GuiNumber;
				if (Empty(nWordWrapType))
				{
					nWordWrapType = 1;
				}

				GUIElementMultiLine oMultiLine = new GUIElementMultiLine(new __Array(new __Usual[] { oFieldCache.Width, oFieldCache.Height }), nWordWrapType, cFT, cCaption, new __Usual(oWindow), oGEC.OwnerAlignment);
				if (cSQLValType == "X")
				{
					oMultiLine.RichText = true;
				}
				oGUIElem = oMultiLine;
			}
			else
			{
				Library_XSharp.Functions.DebugOutput("DynamicGUIDrawer:AddGroupCache() Unknown type!");
				Library_XSharp.Functions.DebugOutput("   Type: '" + cSQLValType + "' FlagNo: " + oFieldCache.GroupElement.Group.Flag.FlagNo + " Group: " + oFieldCache.GroupElement.Group.GroupNo + " Element: " + oFieldCache.GroupElement.GroupElementNo + " Field: " + oFieldCache.FieldNo);
				// Unknown types add nothing to the row and do not count as the first field, so the
				// element label goes with the next valid field.
				if (oFirstField == oFieldCache)
				{
					oFirstField = null;
				}
				continue;
			}

			// LabelShow 2 places the field label after the control, while LabelShow 1 placed it
			// before. In both cases the label also becomes the control's Label.
			if (oFieldCache.LabelShow == 2)
			{
				oLabel2 = new GUIElementFixedText(oFieldCache.Label);
			}

			oGUIElem.OwnerAlignment = oFieldCache.OwnerAlignment;
			oGUIElem.FieldCache = oFieldCache;
			oGUIElem.GroupElementCache = oGEC;

			// The default value is taken from the field's logical, numeric or text default,
			// depending on the type code.
			if (cSQLValType == "l")
			{
				oGUIElem.DefaultEnableVal = oFieldCache.DefaultLogic;
			}
			else if (cSQLValType == "N")
			{
				oGUIElem.DefaultEnableVal = oFieldCache.DefaultNumber;
			}
			else
			{
				oGUIElem.DefaultEnableVal = oFieldCache.DefaultText;
			}

			if (oFirstField == oFieldCache && lInsertGEC)
			{
				AAdd(aGUIElems, new __Usual(oFixedTextGEC));
			}

			if (oLabel != null)
			{
				AAdd(aGUIElems, new __Usual(oLabel));
				oGUIElem.Label = oLabel;
			}
			AAdd(aGUIElems, new __Usual(oGUIElem));
			if (oLabel2 != null)
			{
				AAdd(aGUIElems, new __Usual(oLabel2));
				oGUIElem.Label = oLabel2;
			}

			oGUIElem.SetReadOnly(oFieldCache.ReadOnly);
			// The flag turns true once any field is editable, meaning it is not read-only and has
			// no EnabledDisabledBy entries. Further fields are then not checked.
			if (!lAnyElementEnabled) // determine, if any element is enabled
			{
				if (!oFieldCache.ReadOnly && (oFieldCache.EnabledDisabledBy == null || oFieldCache.EnabledDisabledBy.Length == 0))
				{
					lAnyElementEnabled = true;
				}
			}
		}

		if (oProperties.DrawRemoveButton)
		{
			oGUIElem = new GUIElementRemoveButton();
			oGUIElem.GroupElementCache = oGEC;

			AAdd(aGUIElems, new __Usual(oGUIElem));
		}

		// expanded: left side checkbox
		if (lAddCheckBoxBeforeLabel)
		{
			GUIElement oLogicalDummy;

			// Editable rows get a real checkbox. Fully read-only rows get a blank 13x20 fixed text
			// instead, so later columns still line up with rows that have a checkbox.
			if (lAnyElementEnabled)
			{
				oLogicalDummy = new GUIElementLogical();
			}
			else
			{
				oLogicalDummy = new GUIElementFixedText("", new __Usual(new Dimension(13, 20)));
			}

			// The array is grown first, because AIns shifts elements right and drops the last one.
			// This opens slot 1 without losing the final element.
			ASize(aGUIElems, ALen(aGUIElems) + 1);
			AIns(aGUIElems, 1);
			aGUIElems[0] = new __Usual(oLogicalDummy);
		}

		this.Add((__Usual)aGUIElems);

		return aGUIElems;
	}

	/// <summary>
	/// Inserts the rows of the first argument after the row number given as the second argument. A
	/// missing, non-numeric or too large position appends at the end, and a negative one inserts at
	/// the front. Example: with 3 rows, adding 2 after row 1 gives row 1, new 1, new 2, row 2, row
	/// 3. The result is always NIL.
	/// </summary>
	public virtual __Usual AddRows(params __Usual[] args)
	{
		int nPCount = args == null ? 0 : args.Length;
		__Usual aGUIElements = nPCount >= 1 ? args[0] : __Usual._NIL;
		__Usual nRowToInsertAfter = nPCount >= 2 ? args[1] : __Usual._NIL;

		uint nRowToInsertAfterInt = 0;
		uint nElemCount = ALen(this.aGUIElements);
		uint nAddElemCount = ALen((__Array)aGUIElements);

		if (Empty(nRowToInsertAfter) || !IsNumeric(nRowToInsertAfter) || nRowToInsertAfter > (__Usual)nElemCount)
		{
			nRowToInsertAfterInt = nElemCount;
		}
		else if (nRowToInsertAfter < (__Usual)0)
		{
			nRowToInsertAfterInt = 0;
		}
		else
		{
			nRowToInsertAfterInt = (uint)nRowToInsertAfter;
		}

		// The array is grown by the number of new rows first, so that each AIns below drops only
		// an empty slot from the end.
		ASize(this.aGUIElements, nElemCount + nAddElemCount);
		for (uint n = 1; n <= nAddElemCount; n++)
		{
			AIns(this.aGUIElements, n + nRowToInsertAfterInt);
			this.aGUIElements[(int)(nRowToInsertAfterInt + n) - 1] = ((__Array)aGUIElements)[(int)n - 1];
		}

		return __Usual._NIL;
	}

	/// <summary>
	/// Arguments are the window, the top-left point (default 0,100), the number of columns, an
	/// array of aligned element columns per column (default 2 each) and an optional debug array. If
	/// the first argument is not a Window, an error box is shown and an empty box is returned. Row
	/// heights are measured, rows are split into columns, each column is drawn, and then a heading
	/// or border is added. The final box is stored in oBB and returned.
	/// </summary>
	public virtual BoundingBox Draw(params __Usual[] args)
	{
		int nPCount = args == null ? 0 : args.Length;
		__Usual oWin = nPCount >= 1 ? args[0] : __Usual._NIL;
		__Usual oPoint = nPCount >= 2 ? args[1] : __Usual._NIL;
		__Usual nNoCols = nPCount >= 3 ? args[2] : __Usual._NIL;
		__Usual aElementAlignment = nPCount >= 4 ? args[3] : __Usual._NIL;
		__Usual aBB = nPCount >= 5 ? args[4] : __Usual._NIL;

		int n, n2;
		int nHeight = 0;
		double nCalcColHeight = 0;
		bool lDebug = false;
		Font oFT = null;
		Dimension oFTDim = null;

		if (Empty(oWin) || !IsObject(oWin) || !(__Usual.ToObject(oWin) is Window))
		{
			new ErrorBox(__Usual._NIL, "DynamicGUIDrawer:Draw() Unable to draw at window owin: " + AsString(oWin)).Show();
			return new BoundingBox(new __Usual(new Point()), new __Usual(new Dimension()));
		}
		Window oWindow = (Window)__Usual.ToObject(oWin);

		if (Empty(nNoCols) || (int)nNoCols < 1)
		{
			nNoCols = 1;
		}
		int nNoColsToAlign = (int)nNoCols;

		Default(ref oPoint, new __Usual(new Point(0, 100)));
		object oPointObj = __Usual.ToObject(oPoint);

		__Array aAlignment;
		if (Empty(aElementAlignment))
		{
			aAlignment = ArrayCreate((uint)nNoColsToAlign);
			AFill(aAlignment, 2, __Usual._NIL, __Usual._NIL);
		}
		else
		{
			aAlignment = (__Array)aElementAlignment;
			if (ALen(aAlignment) < nNoColsToAlign)
			{
				ASize(aAlignment, (uint)nNoColsToAlign);
			}
			for (n = 1; n <= nNoColsToAlign; n++)
			{
				// Missing, non-numeric or negative alignment counts are replaced by 2.
				if (Empty(aAlignment[n - 1]) || !IsNumeric(aAlignment[n - 1]) || aAlignment[n - 1] < (__Usual)0)
				{
					aAlignment[n - 1] = 2;
				}
			}
		}

		// Passing any array as the fifth argument turns on debug collection. Element and column
		// boxes are then appended to that same array.
		if (IsArray(aBB))
		{
			lDebug = true;
		}
		__Array aDebug = lDebug ? (__Array)aBB : null;

		if (Empty(IVarGet(oWindow, "Font")))
		{
			FixedText oFixedText = new FixedText(oWin, -1, new __Usual(new Point()), new __Usual(new Dimension()), "");
			IVarPut(oWindow, "Font", oFixedText.ControlFont);
		}

		int nColsWidth = 0;
		if (!Empty(oProperties.ColumnWidth))
		{
			nColsWidth = (int)ALen(oProperties.ColumnWidth);
		}

		// calculate size of each element and the size of each row of elements
		int nElemCount = (int)ALen(aGUIElements);
		aRowHeights = ArrayCreate((uint)nElemCount);
		for (n = 1; n <= nElemCount; n++)
		{
			int nMaxElemHeightR = 0;
			__Array aRow = (__Array)aGUIElements[n - 1];
			int nElemInRowCount = (int)ALen(aRow);
			for (n2 = 1; n2 <= nElemInRowCount; n2++)
			{
				GUIElement oElem = (GUIElement)__Usual.ToObject(aRow[n2 - 1]);
				// A checkbox directly after a fixed text takes that text as its FixedText, unless
				// it already has a Label, so the text is drawn beside it.
				if (oElem is GUIElementLogical && n2 > 1 && __Usual.ToObject(aRow[n2 - 2]) is GUIElementFixedText)
				{
					// set fixedtext as label so it will be drawn next to (not below) the logical element
					GUIElementLogical oLogicalElem = (GUIElementLogical)oElem;
					if (oLogicalElem.Label == null)
					{
						oLogicalElem.FixedText = (GUIElementFixedText)__Usual.ToObject(aRow[n2 - 2]);
					}
				}
				if (oElem is GUIElementMultiLine)
				{
					((GUIElementMultiLine)oElem).CalculateSize(oWindow, oProperties);
				}

				// Fixed texts in element columns covered by ColumnWidth are measured against that
				// width, and may be cropped to it when CropToColumnWidth is set.
				if (nColsWidth >= n2 && oElem is GUIElementFixedText && !(oElem is GUIElementHeader))
				{
					GUIElementFixedText oTextElem = (GUIElementFixedText)oElem;
					oTextElem.CropToFixedWidth = oProperties.CropToColumnWidth;
					oTextElem.CalculateSize(oWindow, (int)oProperties.ColumnWidth[n2 - 1]);
				}

				if (oElem is GUIElementHeader)
				{
					((GUIElementHeader)oElem).CalculateSize(oWindow, 0);
				}

				nMaxElemHeightR = Math.Max(nMaxElemHeightR, oElem.Height);
			}
			// A row is as tall as its tallest element, and nHeight sums all rows to balance the
			// columns.
			aRowHeights[n - 1] = nMaxElemHeightR;
			nHeight = nHeight + nMaxElemHeightR;
		}

		Point oGroupBorderPoint;

		// The drawing start moves down to leave room for a heading in the label font, or it moves
		// right and down for the border padding and caption. Otherwise it stays at the given
		// point.
		if (oProperties.DrawGroupLabelAsHeading && !Empty(oProperties.BorderLabel))
		{
			oFT = new Font(10);
			oFTDim = Library_XSharp.Functions.GetDisplayTextSize(oProperties.BorderLabel, oFT);
			oGroupBorderPoint = new Point(IVarGet(oPointObj, "X"), IVarGet(oPointObj, "Y") - (__Usual)oFTDim.Height);
		}
		else if (oProperties.DrawBorder)
		{
			oGroupBorderPoint = new Point(IVarGet(oPointObj, "X") + (__Usual)oProperties.BorderPadding, IVarGet(oPointObj, "Y") - (__Usual)(7 + Math.Max(oProperties.BorderPadding, oProperties.CaptionHeightBelowBorder)));
		}
		else
		{
			oGroupBorderPoint = new Point(IVarGet(oPointObj, "X"), IVarGet(oPointObj, "Y"));
		}

		// distribute all control-rows on the selected number of columns
		if (nNoColsToAlign == 1)
		{
			// With a single column, all rows are drawn in one block, using the first alignment
			// count.
			oBB = _DrawColumn(oWindow, oGroupBorderPoint, (uint)aAlignment[0], 1, ALen(aGUIElements), lDebug, aDebug);
		}
		else
		{
			__Array aRanges = new __Array(); // {{nStartElem, nEndElems}, {2, 7}}
			// Rows are split into ranges whose heights are near the average per column. Example
			// with heights 20, 20, 40 and 20 over 2 columns (target 50): row 3 pushes the sum to
			// 80, and 80-20=60 is above 50, so row 3 starts the next range. This gives ranges
			// {1,2} and {3,4}.
			double nHeightPerCol = (double)nHeight / nNoColsToAlign;
			nCalcColHeight = 0;
			int nColHeight = 1;

			for (n = 1; n <= nElemCount; n++)
			{
				nCalcColHeight = nCalcColHeight + (int)aRowHeights[n - 1];
				if (nCalcColHeight > nHeightPerCol)
				{
					// The overflowing row stays in the current range if at most half of its height
					// lies beyond the target.
					if (nCalcColHeight - (double)(int)aRowHeights[n - 1] / 2 <= nHeightPerCol)
					{
						// current element will mainly fulfill the required height -> include it within this range
						AAdd(aRanges, new __Array(new __Usual[] { nColHeight, n }));
						nColHeight = n + 1;
					}
					else
					{
						// current element will mostly insert too much height -> exclude it from within this range
						AAdd(aRanges, new __Array(new __Usual[] { nColHeight, n - 1 }));
						nColHeight = n;
					}

					nCalcColHeight = 0;
				}
			}
			// The remaining rows form the last range.
			AAdd(aRanges, new __Array(new __Usual[] { nColHeight, nElemCount })); // last line

			int nColI = 0;
			int nColH = 0;
			int nCalcCalcColHeight = oGroupBorderPoint.X;
			int nBottom = 999999;
			Point oPointStart = new Point(nCalcCalcColHeight, oGroupBorderPoint.Y);
			// Only the first nNoCols ranges are drawn. Each column starts one column spacing to
			// the right of the previous column, at that column's top.
			for (n = 1; n <= Math.Min(nNoColsToAlign, (int)ALen(aRanges)); n++)
			{
				__Array aRange = (__Array)aRanges[n - 1];
				oBB = _DrawColumn(oWindow, oPointStart, (uint)aAlignment[n - 1], (uint)aRange[0], (uint)aRange[1], lDebug, aDebug);
				nBottom = Math.Min(oBB.Bottom, nBottom);
				nColI = nColI + oBB.Width + oProperties.HorizontalSpacingBetweenColumns;
				nColH = Math.Max(oBB.Height, nColH);

				if (lDebug)
				{
					AAdd(aDebug, new __Array(new __Usual[] { __Usual._NIL, new __Usual(oBB), new __Usual(new Color(4)) }));
				}

				oPointStart = new Point(oBB.Right + (__Usual)oProperties.HorizontalSpacingBetweenColumns, oBB.Top);
			}

			nColI = nColI - oProperties.HorizontalSpacingBetweenColumns; // subtract last spacing

			// The combined box spans from the start X to the lowest column bottom. Its width is
			// the sum of column widths and spacings, and its height is that of the tallest column.
			oBB = new BoundingBox(new __Usual(new Point(nCalcCalcColHeight, nBottom)), new __Usual(new Dimension(nColI, nColH)));
		}

		// draw border/headline
		if (oProperties.DrawGroupLabelAsHeading)
		{
			if (!Empty(oProperties.BorderLabel) && ALen(aGUIElements) > 0)
			{
				// The heading is drawn at the original point, above the area kept free for it
				// earlier.
				GUIElementHeader oHeader = new GUIElementHeader(oProperties.BorderLabel, oFTDim, oFT);
				oHeader.Draw(oWindow, new Point(IVarGet(oPointObj, "X"), IVarGet(oPointObj, "Y")));

				if (oProperties.BorderLabelBackground != null)
				{
					oHeader.Control.Background = new __Usual(oProperties.BorderLabelBackground);
				}

				__Array aFirstRow = (__Array)aGUIElements[0];
				// The heading gets a new group element cache built from the first row's group,
				// when the first element has one.
				if (ALen(aFirstRow) > 0 && !Empty(IVarGet(__Usual.ToObject(aFirstRow[0]), "GroupElementCache")))
				{
					object oFirstGEC = __Usual.ToObject(IVarGet(__Usual.ToObject(aFirstRow[0]), "GroupElementCache"));
					oHeader.GroupElementCache = new GroupElementCache((GroupCache)__Usual.ToObject(IVarGet(oFirstGEC, "Group")), "", oProperties.BorderLabel, "", -1, "", 0);
				}
				else
				{
					Library_XSharp.Functions.DebugOutput("WARNING: Unable to assign GroupElementCache to heading: '" + oProperties.BorderLabel + "'");
				}

				// The heading becomes the new first row of aGUIElements, so DataGUIElements and
				// any later Draw see it.
				ASize(aGUIElements, ALen(aGUIElements) + 1);
				AIns(aGUIElements, 1);
				aGUIElements[0] = new __Array(new __Usual[] { new __Usual(oHeader) });

				oBB = new BoundingBox(oBB.Origin, new __Usual(new Dimension(oBB.Width, oBB.Height + (__Usual)oFTDim.Height)));
			}
		}
		else if (oProperties.DrawBorder)
		{
			if (lDebug)
			{
				AAdd(aDebug, new __Array(new __Usual[] {
					__Usual._NIL,
					new __Usual(new BoundingBox(new __Usual(new Point(oBB.Left, oBB.Bottom)), new __Usual(new Dimension(oBB.Width, oBB.Height)))),
					new __Usual(new Color(0)) }));
			}
			// The box grows by the padding on the left, right and bottom. Its top reaches back up
			// to the original point, so the group box encloses the caption area as well.
			oBB = new BoundingBox(
				new __Usual(new Point(IVarGet(oPointObj, "X"), oBB.Bottom - (__Usual)oProperties.BorderPadding)),
				new __Usual(new Dimension(oBB.Width + (__Usual)(2 * oProperties.BorderPadding), oBB.Height + (__Usual)oProperties.BorderPadding + (IVarGet(oPointObj, "Y") - (__Usual)oGroupBorderPoint.Y))));
			// The group box is kept in oGroupBorder so that callers can hide and show it together
			// with the controls.
			GroupBox oGroupBox = new GroupBox(oWin, -1, oBB.Origin, oBB.Size, oProperties.BorderLabel);
			oGroupBox.OwnerAlignment = oProperties.GroupOwnerAlignment;
			oGroupBox.Background = IVarGet(oWindow, "Background");
			oGroupBox.SetExStyle(0x00000020); // WS_EX_TRANSPARENT
			oGroupBox.SetStyle(0x04000000); // WS_CLIPSIBLINGS
			oGroupBox.SetStyle(0x00010000, false);
			oGroupBox.Show();
			oGroupBorder = oGroupBox;
		}

		if (lDebug)
		{
			AAdd(aDebug, new __Array(new __Usual[] { __Usual._NIL, new __Usual(oBB), new __Usual(new Color(0)) }));
		}

		return oBB;
	}

	/// <summary>
	/// Gives the wider of two values: label width plus the widest labelled row, or the widest
	/// unlabelled row. Example: 80+190=270 against 250 gives 270.
	/// </summary>
	public virtual uint GetCalculatedWidth(Window oWin, uint nLabelColumn)
	{
		_CalculateSizes(oWin, nLabelColumn);
		return Math.Max(nMaxLabelWidth + nMaxElemsWidthHasLabel, nMaxElemsWidthNoLabel);
	}

	public virtual uint GetMaxElemsWidthHasLabel(Window oWin, uint nLabelColumn)
	{
		_CalculateSizes(oWin, nLabelColumn);
		return nMaxElemsWidthHasLabel;
	}

	public virtual uint GetMaxElemsWidthNoLabel(Window oWin, uint nLabelColumn)
	{
		_CalculateSizes(oWin, nLabelColumn);
		return nMaxElemsWidthNoLabel;
	}

	public virtual uint GetMaxLabelWidth(Window oWin, uint nLabelColumn)
	{
		_CalculateSizes(oWin, nLabelColumn);
		return nMaxLabelWidth;
	}

	/// <summary>
	/// These one-argument overloads use label column 1.
	/// </summary>
	public virtual uint GetMaxElemsWidthHasLabel(Window oWin)
	{
		return GetMaxElemsWidthHasLabel(oWin, 1);
	}

	public virtual uint GetMaxElemsWidthNoLabel(Window oWin)
	{
		return GetMaxElemsWidthNoLabel(oWin, 1);
	}

	public virtual uint GetCalculatedWidth(Window oWin)
	{
		return GetCalculatedWidth(oWin, 1);
	}

	public virtual uint GetMaxLabelWidth(Window oWin)
	{
		return GetMaxLabelWidth(oWin, 1);
	}
}
