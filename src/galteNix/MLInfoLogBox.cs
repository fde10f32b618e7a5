using XSharp;
using VO;
using static XSharp.RT.Functions;

/// <summary>
/// Shows a long, multi-line text (a log, e.g. the rows an import could not save) under a caption:
/// the text sits read-only in a multi-line edit, and the OK button closes the box.
/// </summary>
public class MLInfoLogBox : ResizableDialog
{
	protected MultiLineEdit oLogText;
	protected PushButton oOKButton;

	public MLInfoLogBox(__Usual oOwner, string cCaption, string cText) : base(oOwner, "IDD_DEFDLG", true)
	{
		Caption = cCaption;
		Size = new Dimension(500, 400);
		oLogText = new MultiLineEdit(this, 100, new Point(10, 45), new Dimension(480, 345));
		oLogText.TextValue = cText;
		oLogText.ReadOnly = true;
		oOKButton = new PushButton(this, 101, new Point(400, 10), new Dimension(90, 25), "OK");
	}

	public override __Usual ButtonClick(params __Usual[] args)
	{
		__Usual oControlEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
		base.ButtonClick(oControlEvent);
		if (!IsNil(oControlEvent) && __Usual.ToObject(IVarGet(oControlEvent, "Control")) == oOKButton)
		{
			EndDialog(1);
		}
		return __Usual._NIL;
	}
}
