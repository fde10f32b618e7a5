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

	/// <summary>
	/// Lists the sub-window's unused group elements; each row holds a display label and the element
	/// itself as its value.
	/// </summary>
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
			// Elements of a framed group with a non-empty label are prefixed "Label: "; all others
			// get no prefix.
			if (oElement.Group.IsFramed && !Empty(oElement.Group.Label))
			{
				cFramedLabel = oElement.Group.Label + ": ";
			}
			else
			{
				cFramedLabel = "";
			}
			AAdd(aListElements, new __Array(new __Usual[] { cFramedLabel + oElement.Label, new __Usual(oElement) }));
		}
		oListBox.FillUsing(aListElements);
	}

	/// <summary>
	/// A click in the element list confirms at once, as if OK were pressed.
	/// </summary>
	public override __Usual ListBoxClick(params __Usual[] args)
	{
		__Usual oControlEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
		Control oControl = !IsNil(oControlEvent) ? (Control)__Usual.ToObject(IVarGet(oControlEvent, "Control")) : null;

		base.ListBoxClick(oControlEvent);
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
		// Picking another sub-window in the combo box refills the list with that sub-window's
		// elements.
		if (oControl == oCB)
		{
			this.__FillListBox((FlatFlagSubWindow)(object)oCB.Value);
		}

		return __Usual._NIL;
	}

	/// <summary>
	/// Collects the selected elements in list order, stores the combo's sub-window and closes with
	/// result 1.
	/// </summary>
	public virtual void OKButton(params __Usual[] args)
	{
		int nI, nIndex, nSelectedCount;

		aSelectedGroupElements = new __Array();

		nSelectedCount = (int)oListBox.SelectedCount;
		nIndex = (int)oListBox.FirstSelected();
		// Runs SelectedCount times, so no selection leaves an empty array rather than nil.
		for (nI = 1; nI <= nSelectedCount; nI++)
		{
			AAdd(aSelectedGroupElements, oListBox.GetItemValue(nIndex));
			nIndex = (int)oListBox.NextSelected();
		}

		oSelectedSubWin = (FlatFlagSubWindow)(object)oCB.Value;

		this.EndDialog(1);
	}
}
