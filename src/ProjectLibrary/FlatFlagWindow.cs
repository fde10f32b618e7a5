/*
 * Shows the flag data of one item as a vertical stack of child pages in a scrollable child window:
 * an optional heading, one FlatFlagSubWindow per flag cache, and picture windows added afterwards.
 * DrawControls rebuilds the stack top to bottom, with Y falling as it goes down, and adds each
 * page's height plus a 10-pixel gap to nHeight. __UpdateScrollbar turns nHeight into the scroll
 * range, and ResizeAndMove and _AddPictureWindow keep it current. Load hands the item to the
 * FieldDataManager, redraws when the cache filter asks, and loads every page. EDITED and SAVED
 * notifications drive the caption suffix and the save prompt.
 */
using Torvoza.Galtenix.ProjectLibrary;
using System;
using XSharp;
using Languages;
using Torvoza.Galtenix.Classes;
using RT = XSharp.RT.Functions;
using Win32 = VOWin32APILibrary.Functions;

public class FlatFlagWindow : VO.ChildAppWindow
{
	/// <summary>
	/// Win32 message numbers and flags that Dispatch uses to turn mouse-wheel input into posted
	/// WM_VSCROLL messages.
	/// </summary>
	private const uint WM_MOUSEWHEEL = 0x020A;
	private const uint WM_VSCROLL = 0x0115;
	private const int MK_SHIFT = 0x0004;
	private const uint SB_LINEUP = 0;
	private const uint SB_LINEDOWN = 1;
	private const uint SB_PAGEUP = 2;
	private const uint SB_PAGEDOWN = 3;

	/// <summary>
	/// Event and menu symbols shared by Notify, Save, _QuerySave and the context menus built in
	/// DrawControls.
	/// </summary>
	private static readonly __Symbol symSaved = new __Symbol("SAVED");
	private static readonly __Symbol symEdited = new __Symbol("EDITED");
	private static readonly __Symbol symExportAll2Word = new __Symbol("EXPORTALL2WORD");
	private static readonly __Symbol symExportAll2Excel = new __Symbol("EXPORTALL2EXCEL");

	/// <summary>
	/// Ordered child pages, top to bottom, using the 1-based positions that EnsureVisible and
	/// ResizeAndMove take; it can hold heading and picture windows as well as flag subwindows, so
	/// most loops cast to TabDialogPage.
	/// </summary>
	protected __Array aSubWindows;
	protected __Array aFlagCaches;
	protected Project oProject;
	protected FieldDataManager oFieldDataManager;
	protected bool lEdited;
	protected bool lIsReadOnly;
	protected int nLabelWidth;
	/// <summary>
	/// Total content height: 10 plus top padding, plus height plus 10 for each visible page;
	/// __UpdateScrollbar compares it with the canvas height.
	/// </summary>
	protected int nHeight;
	/// <summary>
	/// Menu ids handed to every subwindow and heading context menu; with more than one id, each
	/// subwindow menu gets an extra AppendItem(-1) before the export entries.
	/// </summary>
	protected __Array aSubWinContextMenuAIDS = new __Array(new __Usual[0]);
	protected VO.WindowVerticalScrollBar oSB;
	protected bool lActiveScrollbar;
	protected FlatFlagWindowProperties oProperties;
	/// <summary>
	/// Optional; when set, Load asks it whether the new item needs a full redraw.
	/// </summary>
	protected DynamicCacheFilter oDynamicCacheFilter = null;

	/// <summary>
	/// FlatFlagWindow(oOwner, oProject): the flags of one record (FlagCaches) drawn one under
	/// another in a child window with a vertical scroll bar; nLabelWidth is the label column.
	/// </summary>
	public FlatFlagWindow()
	{
	}

	/// <summary>
	/// nLabelWidth is the width that Load passes to DrawControls when it redraws; the scroll bar is
	/// created here so __UpdateScrollbar can later set its range.
	/// </summary>
	public FlatFlagWindow(object oOwner, Project oProject) : base(oOwner)
	{
		this.oProject = oProject;
		oProperties = new FlatFlagWindowProperties();
		aSubWindows = new __Array(new __Usual[0]);
		aFlagCaches = new __Array(new __Usual[0]);
		nLabelWidth = 150;
		oSB = new VO.WindowVerticalScrollBar(this);
	}

	/// <summary>
	/// OriginOf, SizeOf and CanvasOf unwrap the __Usual properties of a VO window into typed
	/// values, so the layout arithmetic can read X, Y, Width and Height directly.
	/// </summary>
	private static VO.Point OriginOf(VO.Window oWin)
	{
		return (VO.Point)__Usual.ToObject(oWin.Origin);
	}

	private static VO.Dimension SizeOf(VO.Window oWin)
	{
		return (VO.Dimension)__Usual.ToObject(oWin.Size);
	}

	private static VO.BoundingBox CanvasOf(VO.Window oWin)
	{
		return (VO.BoundingBox)__Usual.ToObject(oWin.CanvasArea);
	}

	/// <summary>
	/// True when the value is not equal, by inexact comparison, to a null usual; used before
	/// destroying context menus.
	/// </summary>
	private static bool IsObjectSet(__Usual uValue)
	{
		return __Usual.__InexactNotEquals(uValue, new __Usual(null));
	}

	/// <summary>
	/// Each call builds a new brush, so every page gets its own background object.
	/// </summary>
	private static __Usual GrayBrush()
	{
		return new __Usual(new VO.Brush(new __Usual(new VO.Color(7))));
	}

	/// <summary>
	/// The new menu goes to oImp first; an existing menu is destroyed only when a non-null menu
	/// replaces it, so assigning null drops the reference without destroying the old one.
	/// </summary>
	public override __Usual ContextMenu
	{
		set
		{
			if (oImp != null)
			{
				oImp.ContextMenu = value;
			}
			if (IsObjectSet(value))
			{
				if (IsObjectSet(ContextMenu))
				{
					RT.Send(ContextMenu, "Destroy");
					base.ContextMenu = new __Usual(null);
				}
			}
			base.ContextMenu = value;
		}
	}

	/// <summary>
	/// Write-only; the new caches show only after the next DrawControls, which Load calls when the
	/// cache filter allows it.
	/// </summary>
	public virtual __Array FlagCaches
	{
		set
		{
			aFlagCaches = value;
		}
	}

	public virtual bool HasChanged
	{
		get { return lEdited; }
	}

	/// <summary>
	/// Sets the range to 0..0 when content fits, otherwise to 0..(nHeight - canvas height); e.g.
	/// nHeight 700 with canvas 400 gives 0..300. It then scrolls by the last page's Y minus 10 when
	/// that Y is above 10. It also checks the first page of nonzero height: with the bar inactive
	/// and that page's top past canvas height - 10, it scrolls by the overflow. The loop stops at
	/// that first nonzero-height page either way.
	/// </summary>
	public virtual unsafe void __UpdateScrollbar(params __Usual[] args)
	{
		uint liPos;
		TabDialogPage oFirstEmpty;

		if (RT.Empty(oSB))
		{
			return;
		}

		if (nHeight < CanvasOf(this).Height)
		{
			oSB.Range = new __Usual(new VO.Range(0, 0));
			lActiveScrollbar = false;
		}
		else
		{
			oSB.Range = new __Usual(new VO.Range(0, nHeight - CanvasOf(this).Height));
			lActiveScrollbar = true;
		}

		if (RT.Empty(aSubWindows))
		{
			return;
		}
		oFirstEmpty = (TabDialogPage)__Usual.ToObject(aSubWindows[(int)RT.ALen(aSubWindows) - 1]);
		if (lActiveScrollbar)
		{
			if (OriginOf(oFirstEmpty).Y > 10)
			{
				Win32.ScrollWindow(this.Handle(), 0, OriginOf(oFirstEmpty).Y - 10, null, null);
			}
		}
		uint nMax = RT.ALen(aSubWindows);
		for (liPos = 1; liPos <= nMax; liPos++)
		{
			oFirstEmpty = (TabDialogPage)__Usual.ToObject(aSubWindows[(int)liPos - 1]);
			if (SizeOf(oFirstEmpty).Height != 0)
			{
				if ((lActiveScrollbar == false) && ((OriginOf(oFirstEmpty).Y + SizeOf(oFirstEmpty).Height) > (CanvasOf(this).Height - 10)))
				{
					// just scroll a little - there are controls below that are hidden
					Win32.ScrollWindow(this.Handle(), 0, OriginOf(oFirstEmpty).Y + SizeOf(oFirstEmpty).Height - (CanvasOf(this).Height - 10), null, null);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Stacks the picture window under the last page, with the same width and X. Its origin Y is
	/// the last page's Y minus 10 minus its own height, e.g. last Y 120 and height 500 give -390.
	/// The height is read after DrawControls, because drawing may change the size. With no pages
	/// yet, it uses the window width minus 10 and a base Y of the window height minus 100.
	/// </summary>
	public virtual void _AddPictureWindow(FlatPictureWindow oPicWin)
	{
		int lnWidth;
		int lnX, lnY;

		if (RT.ALen(aSubWindows) > 0)
		{
			TabDialogPage oLastWin = (TabDialogPage)__Usual.ToObject(aSubWindows[(int)RT.ALen(aSubWindows) - 1]);
			lnWidth = SizeOf(oLastWin).Width;
			lnX = OriginOf(oLastWin).X;
			lnY = OriginOf(oLastWin).Y;
		}
		else
		{
			lnWidth = SizeOf(this).Width - 10;
			lnX = 0;
			lnY = SizeOf(this).Height - 100;
		}

		oPicWin.Size = new __Usual(new VO.Dimension(lnWidth, 500));
		oPicWin.DrawButtonsVertically = false;
		oPicWin.HeadingText = Language.GetLang("LANG_PICTURES");
		oPicWin.Background = GrayBrush();

		oPicWin.DrawControls();
		oPicWin.Origin = new __Usual(new VO.Point(lnX, lnY - 10 - SizeOf(oPicWin).Height));
		nHeight += (10 + SizeOf(oPicWin).Height);
		RT.AAdd(aSubWindows, new __Usual(oPicWin));
		// Position is the 1-based index the window got from the append just above.
		oPicWin.Position = (int)RT.ALen(aSubWindows);
		this.__UpdateScrollbar();
	}

	/// <summary>
	/// Answering no sends SAVED, which clears the edited flag and caption suffix without saving;
	/// yes runs Save, which sends SAVED itself. Every path returns true.
	/// </summary>
	public virtual bool _QuerySave(params __Usual[] args)
	{
		if (lEdited)
		{
			this.SetFocus();
			if (Library_XSharp.Functions.YesNoBox(Language.GetLang("LANG_DATA_CHANGED_CAPTION"), Language.GetLang("LANG_DATA_CHANGED_DESC"), this))
			{
				this.Save();
			}
			else
			{
				this.Notify(symSaved);
			}
		}
		return true;
	}

	/// <summary>
	/// The optional first argument preselects a subwindow in the dialog; the chosen group element
	/// caches are added only when the dialog's Result is 1.
	/// </summary>
	public virtual void AddGroupElements(params __Usual[] args)
	{
		__Usual nSelectSubWinIndex = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		GroupElementCacheSelectorDialog oExpandGroupSelectWin;
		oExpandGroupSelectWin = new GroupElementCacheSelectorDialog(new __Usual(this), this.aSubWindows, nSelectSubWinIndex);
		oExpandGroupSelectWin.Show(3);
		if (oExpandGroupSelectWin.Result == 1)
		{
			__Array oGEC;
			oGEC = oExpandGroupSelectWin.GroupElementCaches;
			oExpandGroupSelectWin.SelectedSubWin.AddGroupElements(oGEC);
		}
	}

	/// <summary>
	/// Clears only FlatFlagSubWindow entries; heading and picture windows are skipped.
	/// </summary>
	public virtual void ClearAll(params __Usual[] args)
	{
		uint liPos;
		uint c = RT.ALen(aSubWindows);

		for (liPos = 1; liPos <= c; liPos++)
		{
			if (RT.IsInstanceOfUsual(aSubWindows[(int)liPos - 1], "FlatFlagSubWindow"))
			{
				((FlatFlagSubWindow)__Usual.ToObject(aSubWindows[(int)liPos - 1])).GUIElementCollection.ClearAll();
			}
		}
	}

	/// <summary>
	/// The wheel delta is the high word of wParam read as unsigned, so values above 32767 are
	/// negative deltas and post a downward scroll. The low word must equal MK_SHIFT exactly to
	/// scroll by line; Shift with any other key scrolls by page. The event always reaches
	/// base.Dispatch as well.
	/// </summary>
	public override __Usual Dispatch(params __Usual[] args)
	{
		VO.Event oEvent = (VO.Event)__Usual.ToObject((args != null && args.Length >= 1) ? args[0] : __Usual._NIL);
		if (!RT.Empty(oEvent) && oEvent.uMsg == WM_MOUSEWHEEL)
		{
			if (XSharp.Core.Functions.HiWord(oEvent.wParam) > 32767)
			{
				if ((short)(XSharp.Core.Functions.LoWord(oEvent.wParam) & 65535) == MK_SHIFT)
				{
					Win32.PostMessage(this.Handle(), WM_VSCROLL, SB_LINEDOWN, 0);
				}
				else
				{
					Win32.PostMessage(this.Handle(), WM_VSCROLL, SB_PAGEDOWN, 0);
				}
			}
			else
			{
				if ((short)(XSharp.Core.Functions.LoWord(oEvent.wParam) & 65535) == MK_SHIFT)
				{
					Win32.PostMessage(this.Handle(), WM_VSCROLL, SB_LINEUP, 0);
				}
				else
				{
					Win32.PostMessage(this.Handle(), WM_VSCROLL, SB_PAGEUP, 0);
				}
			}
		}

		return base.Dispatch(new __Usual(oEvent));
	}

	/// <summary>
	/// A zero width falls back to a 150-pixel label column. Existing pages are ended and the list
	/// is rebuilt, so positions, nHeight and the scroll range all start over.
	/// </summary>
	public virtual void DrawControls(int nWidth)
	{
		uint nI;
		uint nMax;
		int nY;
		FlatFlagSubWindow oSubFlag;
		HeadingSubWindow oHeader;
		TabWindowDrawerProperties oDrawerProperties;

		this.Background = GrayBrush();

		oDrawerProperties = new TabWindowDrawerProperties();
		oDrawerProperties.RowSpacing = 10;

		if (!RT.Empty(nWidth))
		{
			oDrawerProperties.GroupDrawerProperties.ColumnWidth = new __Array(new __Usual[] { nWidth });
		}
		else
		{
			oDrawerProperties.GroupDrawerProperties.ColumnWidth = new __Array(new __Usual[] { 150 });
		}

		oDrawerProperties.GroupDrawerProperties.DrawRemoveButton = oProperties.lDrawRemoveButton;
		oDrawerProperties.DrawAllInFirstColumn = oProperties.lDrawAllInFirstColumn;
		oDrawerProperties.GroupDrawerProperties.DrawGroupLabelAsHeading = true;
		oDrawerProperties.GroupDrawerProperties.ResizeMultilineControlsOnLineChange = oProperties.lResizeMultilineControlsOnLineChange;
		// nY starts just under the top padding and falls by each page's height plus 10, placing
		// each page under the one before.
		nY = CanvasOf(this).Height - oProperties.nTopPadding;
		nHeight = 10 + oProperties.nTopPadding;
		// Aktive Subwins loeschen:
		if (!RT.Empty(aSubWindows))
		{
			for (nI = 1; nI <= RT.ALen(aSubWindows); nI++)
			{
				((TabDialogPage)__Usual.ToObject(aSubWindows[(int)nI - 1])).EndDialog(1);
			}
		}
		aSubWindows = new __Array(new __Usual[0]);

		if (oProperties.lDrawHeading)
		{
			oHeader = new HeadingSubWindow(new __Usual(this), "IDD_DEFDLG", false);
			oHeader.DrawControls();
			oHeader.Background = GrayBrush();
			oHeader.Size = new __Usual(new VO.Dimension(CanvasOf(this).Width - 20, oHeader.DrawSize.Height));
			oHeader.Show();
			nY -= (SizeOf(oHeader).Height + 10);
			nHeight += (SizeOf(oHeader).Height + 10);
			oHeader.Origin = new __Usual(new VO.Point(10, nY));
			oHeader.ContextMenu = new __Usual(new ContextMenu(aSubWinContextMenuAIDS, new __Usual(oProject), 2, 3));
			RT.Send(oHeader.ContextMenu, "AddItem", Language.GetLang("LANG_EXPORT_TO_WORD"), symExportAll2Word, 3, true);
			RT.Send(oHeader.ContextMenu, "AddItem", Language.GetLang("LANG_EXPORT_TO_EXCEL"), symExportAll2Excel, 3, true);
			RT.AAdd(aSubWindows, new __Usual(oHeader));
		}
		nMax = RT.ALen(aFlagCaches);
		for (nI = 1; nI <= nMax; nI++)
		{
			oSubFlag = new FlatFlagSubWindow(new __Usual(this), new __Usual(oProject), aFlagCaches[(int)nI - 1], new __Usual(oDrawerProperties));
			// ALen + 1 is the 1-based index this page will have after the AAdd at the end of the
			// loop, heading included.
			oSubFlag.Position = RT.ALen(aSubWindows) + 1;
			oSubFlag.DrawOnlyElementsWithData = oProperties.lDrawOnlyData;
			oSubFlag.DrawHeader = oProperties.lDrawSubFlagHeaders;
			oSubFlag.DrawAllHeaders = oProperties.lDrawSubAllHeaders;
			oSubFlag.DrawAddDynamicFieldButton = oProperties.lDrawSubAddDynamicFieldButton;
			oSubFlag.AutoSaveOnRemoveElement = oProperties.lAutoSaveOnRemoveElement;
			oSubFlag.FieldDataManager = oFieldDataManager;
			oSubFlag.DynamicCacheFilter = oDynamicCacheFilter;

			if (oProperties.lDrawRemoveButton == true)
			{
				// With remove buttons drawn, expanded elements start 26 pixels in, so they don't
				// sit on top of the buttons.
				oSubFlag.XOffetOfExpandedGUIElements = 26; // respecting remove buttons
			}
			else
			{
				oSubFlag.XOffetOfExpandedGUIElements = (uint)oDrawerProperties.LeftRightSpacing;
			}
			oSubFlag.ExpandTextGUIElementeHeight = oProperties.lExpandTextGUIElementeHeight;

			oSubFlag.Background = GrayBrush();

			oSubFlag.DrawControls();
			oSubFlag.Size = new __Usual(new VO.Dimension(CanvasOf(this).Width - 20, oSubFlag.DrawSize.Height));
			oSubFlag.Show();

			// A page with zero drawn height does not advance nY or nHeight, so it shares the
			// previous Y.
			if (SizeOf(oSubFlag).Height > 0)
			{
				nY -= (SizeOf(oSubFlag).Height + 10);
				nHeight += (SizeOf(oSubFlag).Height + 10);
			}

			oSubFlag.Origin = new __Usual(new VO.Point(10, nY));
			// If the window did not accept the requested Y, the page is hidden and left out of
			// aSubWindows, its share is taken back off nHeight, and the remaining caches are not
			// drawn.
			if (OriginOf(oSubFlag).Y != nY)
			{
				Library_XSharp.Functions.ErrorMsgBox("Error drawing controls", "The maximum height of window is reached. Not all controls shown.", this);
				nHeight -= (SizeOf(oSubFlag).Height + 10);
				oSubFlag.Hide();
				break;
			}

			// Any menu the page already has is destroyed before a fresh one is built from the
			// shared ids.
			if (IsObjectSet(oSubFlag.ContextMenu))
			{
				RT.Send(oSubFlag.ContextMenu, "Destroy");
				oSubFlag.ContextMenu = new __Usual(null);
			}

			oSubFlag.ContextMenu = new __Usual(new ContextMenu(aSubWinContextMenuAIDS, new __Usual(oProject), 2, 3));

			if (RT.ALen(aSubWinContextMenuAIDS) > 1)
			{
				RT.Send(RT.IVarGet(__Usual.ToObject(oSubFlag.ContextMenu), "Menu"), "AppendItem", -1);
			}

			RT.Send(oSubFlag.ContextMenu, "AddItem", Language.GetLang("LANG_EXPORT_TO_WORD"), symExportAll2Word, 3, true);
			RT.Send(oSubFlag.ContextMenu, "AddItem", Language.GetLang("LANG_EXPORT_TO_EXCEL"), symExportAll2Excel, 3, true);

			RT.AAdd(aSubWindows, new __Usual(oSubFlag));
		}

		// The thumb goes back to 0 because the layout has just been rebuilt from the top.
		oSB.ThumbPosition = 0;
		this.__UpdateScrollbar();

		// The pages are new, so a read-only state set earlier has to be applied to them again.
		if (lIsReadOnly)
		{
			this.SetReadOnly(true);
		}
	}

	/// <summary>
	/// Index 0 or past the end only logs a debug message. nWindowY is the page's Y plus oBB.Bottom,
	/// and its top adds oBB.Height. Past the canvas top, the adjustment is the overshoot plus 10;
	/// below this window's own origin Y, it is the shortfall minus 10. Example: canvas top 400,
	/// page Y 350, Bottom 30, Height 40 gives 380 and 420, so it scrolls by 30 and moves the thumb
	/// by -30.
	/// </summary>
	public virtual unsafe void EnsureVisible(uint nChildIndex, VO.BoundingBox oBB)
	{
		if (nChildIndex <= 0 || nChildIndex > RT.ALen(aSubWindows))
		{
			Library_XSharp.Functions.DebugOutput("ERROR: Wrong index given");
			return;
		}
		int nWindowY;
		int nWindowHeight;
		int nWindowBottom;
		int nWindowTop;
		int nAdjust;

		nWindowHeight = OriginOf(this).Y;
		nWindowTop = CanvasOf(this).Top;

		// Compute child's position relative to the window's origin
		TabDialogPage oSubWindow;
		oSubWindow = (TabDialogPage)__Usual.ToObject(aSubWindows[(int)nChildIndex - 1]);

		nWindowY = OriginOf(oSubWindow).Y + oBB.Bottom;
		nWindowBottom = nWindowY + oBB.Height;

		// Scroll if child is outside visible area
		if (nWindowBottom > nWindowTop)
		{
			nAdjust = nWindowBottom - nWindowTop + 10;
		}
		else if (nWindowY < nWindowHeight)
		{
			nAdjust = nWindowY - nWindowHeight - 10;
		}
		else
		{
			nAdjust = 0;
		}

		if (nAdjust != 0)
		{
			Win32.ScrollWindow(this.Handle(), 0, nAdjust, null, null);
			oSB.ThumbPosition += -nAdjust;
		}
	}

	/// <summary>
	/// Returns false when the writer cannot start; the writer is shown only after every page has
	/// been written.
	/// </summary>
	public virtual bool ExportAll2Excel(params __Usual[] args)
	{
		ExcelWriter oWriter;

		oWriter = new ExcelWriter();
		if (!oWriter.Start())
		{
			return false;
		}

		if (!this.DoExportAll2Excel(oWriter))
		{
			return false;
		}

		oWriter.Show();
		return true;
	}

	/// <summary>
	/// Writes the caption as a header, then each page in order. A DynamicFlagWindow with no GUI
	/// elements is skipped, so empty dynamic sections leave no empty block.
	/// </summary>
	public virtual bool DoExportAll2Excel(ExcelWriter oWriter)
	{
		uint nI = 0;
		TabDialogPage oSubFlag;

		oWriter.AppendHeader(this.Caption, 14);

		uint nMax = RT.ALen(aSubWindows);
		for (nI = 1; nI <= nMax; nI++)
		{
			oSubFlag = (TabDialogPage)__Usual.ToObject(aSubWindows[(int)nI - 1]);
			if (!RT.IsInstanceOfUsual(new __Usual(oSubFlag), "DynamicFlagWindow") || ((DynamicFlagWindow)(object)oSubFlag).GUIElementCollection.GUIElements.Count != 0)
			{
				oSubFlag.DoExport2Excel(oWriter, 0);
			}
		}

		return true;
	}

	/// <summary>
	/// Same flow as ExportAll2Excel, with a Word writer.
	/// </summary>
	public virtual bool ExportAll2Word(params __Usual[] args)
	{
		WordWriter oWriter;

		oWriter = new WordWriter();
		if (!oWriter.Start())
		{
			return false;
		}

		if (!this.DoExportAll2Word(oWriter))
		{
			return false;
		}

		oWriter.Show();
		return true;
	}

	/// <summary>
	/// Same filter as DoExportAll2Excel; the header call here passes -2 where the Excel version
	/// passes 14.
	/// </summary>
	public virtual bool DoExportAll2Word(WordWriter oWriter)
	{
		uint nI = 0;
		TabDialogPage oSubFlag;

		oWriter.AppendHeader(this.Caption, -2);

		uint nMax = RT.ALen(aSubWindows);
		for (nI = 1; nI <= nMax; nI++)
		{
			oSubFlag = (TabDialogPage)__Usual.ToObject(aSubWindows[(int)nI - 1]);
			oSubFlag = (TabDialogPage)__Usual.ToObject(aSubWindows[(int)nI - 1]);

			if (!RT.IsInstanceOfUsual(new __Usual(oSubFlag), "DynamicFlagWindow") || ((DynamicFlagWindow)(object)oSubFlag).GUIElementCollection.GUIElements.Count != 0)
			{
				oSubFlag.DoExport2Word(oWriter, 0);
			}
		}

		return true;
	}

	public virtual void GroupElementCacheRemoved(Domain.DynGui.GroupElementCache oGEC)
	{
	}

	/// <summary>
	/// The window's own context menu is destroyed before the base Destroy runs.
	/// </summary>
	public override __Usual Destroy(params __Usual[] args)
	{
		if (IsObjectSet(this.ContextMenu))
		{
			RT.Send(this.ContextMenu, "Destroy");
			base.ContextMenu = new __Usual(null);
		}

		return base.Destroy();
	}

	/// <summary>
	/// Fails without a FieldDataManager. LockWindowUpdate on the owner holds back painting while
	/// pages are redrawn and loaded, and the lock is released after the loop. Without a cache
	/// filter the pages are always redrawn; with one, SetItem decides.
	/// </summary>
	public virtual unsafe bool Load(DBItem oItem, bool lSavingFirst)
	{
		uint nI;
		uint nMax;
		bool lRes = true;
		bool lSuccess;
		bool lCacheFilter = true;

		if (lSavingFirst && !this._QuerySave())
		{
			return false;
		}
		if (RT.Empty(oFieldDataManager))
		{
			Library_XSharp.Functions.DebugOutput("ERROR: Empty field data manager - aborting load");
			return false;
		}

		Win32.LockWindowUpdate((void*)RT.Send(this.Owner, "Handle"));
		oFieldDataManager.Item = oItem;

		if (!RT.Empty(oDynamicCacheFilter))
		{
			lCacheFilter = oDynamicCacheFilter.SetItem(oItem);
		}
		else
		{
			lCacheFilter = true;
		}

		// update static flag data
		// lCacheFilter indicates the active dynamic values - resize subflags only if there are new cache categories
		if (lCacheFilter)
		{
			this.DrawControls(nLabelWidth); // just redraw subwindows
		}

		nMax = RT.ALen(aSubWindows);

		for (nI = 1; nI <= nMax; nI++)
		{
			TabDialogPage oSubFlag;
			oSubFlag = (TabDialogPage)__Usual.ToObject(aSubWindows[(int)nI - 1]);

			oSubFlag.MarkElements = oFieldDataManager.MarkElements;
			// Load runs before the AND, so every page loads even after an earlier one fails; the
			// result is true only if all of them succeed.
			lSuccess = oSubFlag.Load(oFieldDataManager, true);
			lRes = lRes && lSuccess;

			// resize and move each subflag that new labels are completely shown
			if (oProperties.lResizeMultilineControlsOnLineChange == true)
			{
				// Each page is fitted to its drawn height in turn, and the pages below it move
				// along with it.
				this.ResizeAndMove(nI);
			}
		}

		Win32.LockWindowUpdate(null);

		return lRes;
	}

	/// <summary>
	/// The same item, without a forced reload, returns true right away because its data is already
	/// assigned. Otherwise it loads without the save prompt.
	/// </summary>
	public virtual bool LoadWithForced(DBItem oItem, bool lForceReload)
	{
		// if the same item is tried to be loaded and forced reload is false return true since data is already assigned
		if (!RT.Empty(oFieldDataManager) && !RT.Empty(oFieldDataManager.Item) && (object)oFieldDataManager.Item == (object)oItem && !lForceReload)
		{
			return true;
		}
		else
		{
			return Load(oItem, false);
		}
	}

	/// <summary>
	/// EDITED appends the LANG_DATA_EDITED text to the caption once. SAVED cuts that many
	/// characters off the end. Example: "Flags" plus " *" gives "Flags *"; SubStr(1, 7 - 2) gives
	/// back "Flags". Repeated events of the same kind leave the caption alone. Every event, these
	/// or others, goes on to the owner if the owner has a Notify method.
	/// </summary>
	public virtual __Usual Notify(params __Usual[] args)
	{
		__Usual sEvent, uValue;
		int x;
		string cOldCaption;
		string cNewCaption;
		sEvent = uValue = __Usual._NIL;
		x = args != null ? args.Length : 0;
		if (x >= 1)
		{
			sEvent = args[0];
		}

		if (x >= 2)
		{
			uValue = args[1];
		}

		cOldCaption = "";
		cNewCaption = "";
		if ((__Symbol)sEvent == symEdited && !lEdited)
		{
			cOldCaption = this.Caption;
			cOldCaption += Language.GetLang("LANG_DATA_EDITED");
			this.Caption = cOldCaption;
			lEdited = true;
		}
		else if ((__Symbol)sEvent == symSaved && lEdited)
		{
			cNewCaption = this.Caption;
			if (XSharp.Core.Functions.SLen(cNewCaption) > 0)
			{
				cOldCaption = RT.SubStr(cNewCaption, 1, XSharp.Core.Functions.SLen(cNewCaption) - XSharp.Core.Functions.SLen(Language.GetLang("LANG_DATA_EDITED")));
				this.Caption = cOldCaption;
			}
			lEdited = false;
		}

		if (RT.IsMethod(__Usual.ToObject(this.Owner), "Notify"))
		{
			RT.Send(this.Owner, "Notify", sEvent, uValue);
		}

		return __Usual._NIL;
	}

	public override __Usual QueryClose(params __Usual[] args)
	{
		__Usual oE = __Usual._NIL;
		bool lParent;
		bool lMe;

		if ((args != null ? args.Length : 0) >= 1)
		{
			oE = args[0];
		}

		// Both results are computed before they are combined, so the save prompt appears even when
		// the base class refuses to close.
		lParent = (bool)base.QueryClose(oE);

		lMe = this._QuerySave();

		return lParent && lMe;
	}

	/// <summary>
	/// The scroll bar is updated before the pages are resized. Each page then takes the event width
	/// minus 20 and keeps its height.
	/// </summary>
	public override __Usual Resize(params __Usual[] args)
	{
		uint i;
		__Usual oRE = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;

		base.Resize(oRE);

		this.__UpdateScrollbar();

		if (!RT.Empty(aSubWindows))
		{
			uint nMax = RT.ALen(aSubWindows);
			for (i = 1; i <= nMax; i++)
			{
				TabDialogPage oSubWin = (TabDialogPage)__Usual.ToObject(aSubWindows[(int)i - 1]);
				oSubWin.Size = new __Usual(new VO.Dimension(RT.IVarGet(__Usual.ToObject(oRE), "Width") - 20, SizeOf(oSubWin).Height));
			}
		}

		return __Usual._NIL;
	}

	/// <summary>
	/// nNewHeight is the current height minus the drawn height. The resized page and every page
	/// after it shift their Y by that amount. For the resized page, this keeps its top edge fixed:
	/// height 200 and drawn height 260 give -60, new Y = Y - 60, top = Y + 200. nHeight then grows
	/// by 60.
	/// </summary>
	public virtual void ResizeAndMove(uint nResizeChildIndex)
	{
		uint nI;
		uint nMax;

		nMax = RT.ALen(this.aSubWindows);

		if (nResizeChildIndex <= 0 || nResizeChildIndex > nMax)
		{
			Library_XSharp.Functions.DebugOutput("ERROR: Wrong index given. # children:", nMax, " given index: ", nResizeChildIndex);
			return;
		}

		int nNewHeight;
		TabDialogPage oSubWin;

		oSubWin = (TabDialogPage)__Usual.ToObject(aSubWindows[(int)nResizeChildIndex - 1]);

		if (RT.IsAccess(oSubWin, "DrawSize"))
		{
			VO.Dimension oDrawSize = (VO.Dimension)__Usual.ToObject(RT.IVarGet(oSubWin, "DrawSize"));
			nNewHeight = SizeOf(oSubWin).Height - oDrawSize.Height;
			oSubWin.Size = new __Usual(new VO.Dimension(SizeOf(oSubWin).Width, oDrawSize.Height));
		}
		else
		{
			return;
		}

		// move all subwindows (beginning at index of the resized subwindow)
		for (nI = nResizeChildIndex; nI <= nMax; nI++)
		{
			oSubWin = (TabDialogPage)__Usual.ToObject(aSubWindows[(int)nI - 1]);

			oSubWin.Origin = new __Usual(new VO.Point(OriginOf(oSubWin).X, OriginOf(oSubWin).Y + nNewHeight));
		}

		// repaint: first repaint all subwindows of index nResizeChildIndex and repaint only invalid rectangle below the visible ones for all other subwindows 
		for (nI = nResizeChildIndex; nI <= nMax; nI++)
		{
			oSubWin = (TabDialogPage)__Usual.ToObject(aSubWindows[(int)nI - 1]);

			// Pages still at positive Y are repainted in full. The first page at or below 0
			// repaints only the box from (0,0) to its canvas right and top, and the loop stops
			// there.
			if (OriginOf(oSubWin).Y > 0)
			{
				oSubWin.RePaint();
			}
			else
			{
				oSubWin.RepaintBoundingBox(new __Usual(new VO.BoundingBox(new __Usual(new VO.Point()), new __Usual(new VO.Point(CanvasOf(oSubWin).Right, CanvasOf(oSubWin).Top)))));
				break;
			}
		}

		// update overall height:
		nHeight = nHeight - nNewHeight;

		this.__UpdateScrollbar();
	}

	/// <summary>
	/// Every page is saved even after a failure. SAVED is sent in all cases, so the edited flag
	/// clears even when some page reports failure.
	/// </summary>
	public virtual bool Save(params __Usual[] args)
	{
		uint nI;
		bool lRes = true;
		bool lSuccess;
		uint nMax;

		nMax = RT.ALen(aSubWindows);
		for (nI = 1; nI <= nMax; nI++)
		{
			lSuccess = ((TabDialogPage)__Usual.ToObject(aSubWindows[(int)nI - 1])).Save();
			lRes = lRes && lSuccess;
		}

		this.Notify(symSaved);

		return lRes;
	}

	/// <summary>
	/// The flag is stored so DrawControls can apply it again. Pages that are PictureWindow
	/// instances also refresh their image info.
	/// </summary>
	public virtual void SetReadOnly(bool l)
	{
		uint nI;
		TabDialogPage oSubFlag;
		uint nMax;

		lIsReadOnly = l;

		nMax = RT.ALen(aSubWindows);
		for (nI = 1; nI <= nMax; nI++)
		{
			oSubFlag = (TabDialogPage)__Usual.ToObject(aSubWindows[(int)nI - 1]);
			oSubFlag.SetReadOnly(l);
			if (RT.IsInstanceOf(oSubFlag, "PictureWindow"))
			{
				RT.Send(new __Usual(oSubFlag), "RefreshImageInfo");
			}
		}
	}

	/// <summary>
	/// Content scrolls by the old position minus the new one, e.g. 40 to 100 scrolls by -60. The
	/// one case of OldPosition 0 and Position 1 is skipped. The event then goes to the base class.
	/// </summary>
	public override unsafe __Usual VerticalScroll(params __Usual[] args)
	{
		__Usual oScrollEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		VO.ScrollEvent oS = (VO.ScrollEvent)__Usual.ToObject(oScrollEvent);

		if (!RT.Empty(oS))
		{
			if (oS.OldPosition != 0 || oS.Position != 1)
			{
				Win32.ScrollWindow(this.Handle(), 0, oS.OldPosition - oS.Position, null, null);
			}
		}

		return base.VerticalScroll(oScrollEvent);
	}
}
