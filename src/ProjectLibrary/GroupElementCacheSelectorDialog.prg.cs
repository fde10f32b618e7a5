/*
 * A dialog with a combo box of flag panels and a list of the chosen panel's group element caches
 * that are not yet added. Changing the combo choice refills the list. A click event in the list
 * box acts like OK. OK stores the selected item values in GroupElementCaches and the combo's panel
 * in SelectedSubWin, then ends with 1. Cancel ends with 0 and leaves both properties unassigned,
 * so they are only meaningful after OK.
 */
using XSharp;
using VO;
using static XSharp.RT.Functions;

using Torvoza.Galtenix.Classes;
using Domain.DynGui;

public class GroupElementCacheSelectorDialog : ResizableDialog
{
	protected ListBox oListBox;
	protected __Array aSelectedGroupElements;
	protected FlatFlagSubWindow oSelectedSubWin;
	protected ComboBox oCB;

	/// <summary>
	/// GroupElementCacheSelectorDialog(oOwner, aSubWindows, nSelectSubWinIndex): a combo box of the
	/// owner's flag panels (the one at nSelectSubWinIndex chosen, else the first) over a list of the
	/// chosen panel's group elements that hold no data; OK (result 1) takes the selected ones.
	/// </summary>
	public GroupElementCacheSelectorDialog(__Usual oOwner, __Array aSubWindows, __Usual nSelectSubWinIndex)
		: base(__Usual.ToObject(oOwner), "IDD_DEFDLG", true)
	{
		this.Caption = Languages.Language.GetLang("LANG_ADD");
		oCB = new ComboBox(this, 100, new Point(8, 290), new Dimension(300, 200));
		oListBox = new ListBox(this, 101, new Point(8, 50), new Dimension(300, 230));
		var oOKPB = new PushButton(this, 102, new Point(140, 10), new Dimension(80, 24), Languages.Language.GetLang("LANG_OK"));
		oOKPB.HyperLabel = new HyperLabel(new __Symbol("OKButton"), Languages.Language.GetLang("LANG_OK"));
		var oCancelPB = new PushButton(this, 103, new Point(228, 10), new Dimension(80, 24), Languages.Language.GetLang("LANG_CANCEL"));
		oCancelPB.HyperLabel = new HyperLabel(new __Symbol("CancelButton"), Languages.Language.GetLang("LANG_CANCEL"));

		FlatFlagSubWindow oSelect = null;
		// A null array counts as empty. Without any flag panel the combo stays empty and the list
		// is never filled.
		uint nCount = aSubWindows == null ? 0 : ALen(aSubWindows);
		for (uint nI = 1; nI <= nCount; nI++)
		{
			// Heading and picture panels in the list have no group elements to add.
			if (IsInstanceOfUsual(aSubWindows[(int)nI - 1], "FlatFlagSubWindow"))
			{
				FlatFlagSubWindow oSubWin = (FlatFlagSubWindow)__Usual.ToObject(aSubWindows[(int)nI - 1]);
				oCB.AddItem(oSubWin.Caption, 0, oSubWin);
				// The first flag panel is the default. A later one replaces it when its 1-based
				// index in aSubWindows equals nSelectSubWinIndex. The index counts every entry,
				// including non-flag ones. For [heading, flagA, flagB], index 3 picks flagB, while
				// index 1 points at the heading and leaves flagA.
				if (oSelect == null || (IsNumeric(nSelectSubWinIndex) && (uint)nSelectSubWinIndex == nI))
				{
					oSelect = oSubWin;
				}
			}
		}
		if (oSelect != null)
		{
			// The combo is selected by value, so the visible choice matches the panel whose
			// elements fill the list.
			oCB.SelectItem(oCB.FindItemValue(oSelect));
			this.__FillListBox(oSelect);
		}
	}

	public virtual __Array GroupElementCaches
	{
		get { return aSelectedGroupElements; }
	}

	public virtual FlatFlagSubWindow SelectedSubWin
	{
		get { return oSelectedSubWin; }
	}

	public virtual void CancelButton(params __Usual[] args)
	{
		this.EndDialog(0);
	}

	public virtual void __FillListBox(FlatFlagSubWindow oSubWin)
	{
		__Array aNotUsedElements, aListElements;
		string cFramedLabel = "";
		uint nI, nCount;

		aNotUsedElements = oSubWin.NotAddedGroupElementCaches;
		aListElements = new __Array();
		nCount = ALen(aNotUsedElements);
		for (nI = 1; nI <= nCount; nI++)
		{
			GroupElementCache oElement = (GroupElementCache)(object)aNotUsedElements[(int)nI - 1];
			// An element of a framed group with a label gets a "Label: " prefix, so elements from
			// different frames stay distinguishable.
			if (oElement.Group.IsFramed && !Empty(oElement.Group.Label))
			{
				cFramedLabel = oElement.Group.Label + ": ";
			}
			else
			{
				cFramedLabel = "";
			}
			// Each row is a pair of display text and element. FillUsing shows the text and keeps
			// the element as the value that GetItemValue returns in OKButton.
			AAdd(aListElements, new __Array(new __Usual[] { cFramedLabel + oElement.Label, new __Usual(oElement) }));
		}
		oListBox.FillUsing(aListElements);
	}

	public override __Usual ListBoxClick(params __Usual[] args)
	{
		__Usual oControlEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
		Control oControl = !IsNil(oControlEvent) ? (Control)__Usual.ToObject(IVarGet(oControlEvent, "Control")) : null;

		base.ListBoxClick(oControlEvent);
		// The base handling runs first. Only a click in the element list confirms; clicks
		// elsewhere get the base behaviour alone.
		if (oControl == oListBox)
		{
			this.OKButton();
		}

		return __Usual._NIL;
	}

	public override __Usual ListBoxSelect(params __Usual[] args)
	{
		__Usual oControlEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
		Control oControl = !IsNil(oControlEvent) ? (Control)__Usual.ToObject(IVarGet(oControlEvent, "Control")) : null;

		base.ListBoxSelect(oControlEvent);
		// Choosing another panel in the combo rebuilds the list, which discards any earlier
		// selection in it.
		if (oControl == oCB)
		{
			this.__FillListBox((FlatFlagSubWindow)(object)oCB.Value);
		}

		return __Usual._NIL;
	}

	public virtual void OKButton(params __Usual[] args)
	{
		int nI, nIndex, nSelectedCount;

		aSelectedGroupElements = new __Array();

		// Selections are walked exactly SelectedCount times, from FirstSelected through
		// NextSelected. With nothing selected the array stays empty, yet the dialog still ends
		// with 1.
		nSelectedCount = oListBox.SelectedCount;
		nIndex = oListBox.FirstSelected();
		for (nI = 1; nI <= nSelectedCount; nI++)
		{
			AAdd(aSelectedGroupElements, oListBox.GetItemValue(nIndex));
			nIndex = oListBox.NextSelected();
		}

		// The panel is read from the combo when OK is pressed, so it matches the list the
		// selection came from.
		oSelectedSubWin = (FlatFlagSubWindow)(object)oCB.Value;

		this.EndDialog(1);
	}
}
