/*
 * Opens a modal-capable, resizable dialog with a large multi-line editor plus OK and Cancel
 * buttons. The editor starts with the source editor's text and selection, and it starts empty when
 * no source is given. OK ends the dialog with 1 and Cancel ends it with 0, and the names on the
 * buttons' HyperLabels match these two methods. The caller reads the edited text through
 * MultiLineEdit.
 */
using XSharp;
using VO;

public class MultiLineEditExpandTextDialog : ResizableDialog
{
	protected ExpandTextDialigMLE oMLE;
	protected PushButton oCancelPB;
	protected PushButton oOKPB;

	private const int ES_MULTILINE = 0x0004;
	private const int ES_WANTRETURN = 0x1000;
	private const int WS_VSCROLL = 0x00200000;

	/// <summary>
	/// A larger editor for the text of oSourceMLE: it starts with that text and selection, and
	/// OK (result 1) or Cancel (result 0) ends it.
	/// </summary>
	public MultiLineEditExpandTextDialog(object oOwner, VO.MultiLineEdit oSourceMLE, object lModal = null)
		: base(oOwner, null, lModal)
	{
		// The editor allows multiple lines, keeps Enter as a newline and scrolls vertically.
		oMLE = new ExpandTextDialigMLE(this, 100, new Point(8, 8), new Dimension(584, 360), ES_MULTILINE | ES_WANTRETURN | WS_VSCROLL);
		oOKPB = new PushButton(this, 101, new Point(424, 376), new Dimension(80, 24), "OK");
		oOKPB.HyperLabel = new HyperLabel(new __Symbol("OK"), "OK");
		oCancelPB = new PushButton(this, 102, new Point(512, 376), new Dimension(80, 24), "Cancel");
		oCancelPB.HyperLabel = new HyperLabel(new __Symbol("Cancel"), "Cancel");
		if (oSourceMLE != null)
		{
			oMLE.CurrentText = oSourceMLE.CurrentText;
			oMLE.Selection = oSourceMLE.Selection;
		}
	}

	public virtual VO.MultiLineEdit MultiLineEdit
	{
		get
		{
			// The editor stays readable after the dialog ends, so the caller can copy its text
			// back.
			return oMLE;
		}
	}

	public virtual __Usual Cancel(params __Usual[] args)
	{
		this.EndDialog(0);
		return __Usual._NIL;
	}

	public virtual __Usual OK(params __Usual[] args)
	{
		this.EndDialog(1);
		return __Usual._NIL;
	}
}
