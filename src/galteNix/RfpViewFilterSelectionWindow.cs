/*
 * Handles events for a dialog strip holding a combo box of view filter names. Choosing a name
 * applies that filter to the field tree. On each resize, the owner's first pane is reset to the
 * canvas width.
 */
using XSharp;
using VO;
using static XSharp.RT.Functions;

public class RfpViewFilterSelectionWindow : DialogWindow
{
	private RFPFieldTreeWindow oTreeWindow;
	private ComboBox oComboBox;

	public override __Usual ListBoxSelect(params __Usual[] args)
	{
		__Usual oControlEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		string cViewName = "";
		base.ListBoxSelect(oControlEvent);
		// Reads the selected name from the Value of the combo box behind the event; an empty value
		// clears the tree's filter.
		cViewName = (string)((ComboBox)__Usual.ToObject(IVarGet(__Usual.ToObject(oControlEvent), "Control"))).Value;
		oTreeWindow.SetRfpViewFilter(cViewName);
		return __Usual._NIL;
	}

	public override __Usual Resize(params __Usual[] args)
	{
		__Usual oRE = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		base.Resize(oRE);
		__Usual oCanvasWidth = IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(this.Owner), "CanvasArea")), "Width");
		// For example, a canvas 400 wide gives pane 1 a size of 420 by 30.
		Send(this.Owner, "SetPaneSize", new Dimension(oCanvasWidth + 20, 30), 1);
		return __Usual._NIL;
	}
}
