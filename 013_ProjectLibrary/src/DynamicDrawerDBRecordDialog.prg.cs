using XSharp;
using VO;
using static XSharp.RT.Functions;

using Torvoza.Galtenix.Classes;
using Library_XSharp;
using Domain.DynGui;
using static Library_XSharp.Functions;

public class DynamicDrawerDBRecordDialog : DialogWindow
{
	protected DynamicGUIDrawer oDrawer;
	protected GUIElementDBItemContainer oContainer;
	protected DBRecord oItem;
	protected bool lOnlyRead;

	protected PushButton oOKButton;
	protected PushButton oCloseButton;

	public virtual DBRecord DBRecord
	{
		get { return oItem; }
	}

	public virtual __Usual CancelButton(params __Usual[] args)
	{
		this.EndDialog(0);
		return __Usual._NIL;
	}

	public virtual __Usual CloseButton(params __Usual[] args)
	{
		this.EndDialog(0);
		return __Usual._NIL;
	}

	/// <summary>
	/// On a failed save the record is cleared but the dialog still closes with 1, so callers must
	/// check DBRecord for null.
	/// </summary>
	public virtual __Usual OKButton(params __Usual[] args)
	{
		if (!oContainer.Save())
		{
			oItem = null;
		}
		this.EndDialog(1);
		return __Usual._NIL;
	}

	/// <summary>
	/// Defaults to show state 3 and focuses the first editable element that has a control before
	/// showing.
	/// </summary>
	public override __Usual Show(params __Usual[] args)
	{
		__Usual kShowState = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;

		if (IsNil(kShowState)) kShowState = 3;

		// Without a drawer the dialog is never shown and nil is returned.
		if (Empty(oDrawer))
		{
			DebugOutput("DynamicDrawerDBRecordDialog:Show() Drawer empty - unable to draw");
			return __Usual._NIL;
		}

		uint nI, nMax = ALen(oDrawer.DataGUIElements);
		for (nI = 1; nI <= nMax; nI++)
		{
			GUIElement oDataElement = (GUIElement)(object)oDrawer.DataGUIElements[(int)nI - 1];
			if (!oDataElement.IsReadOnly)
			{
				Control oControl = oDataElement.Control;
				if (!Empty(oControl))
				{
					oControl.SetFocus();
					break;
				}
			}
		}

		return base.Show(kShowState);
	}
}
