using XSharp;
using VO;

public class MultiLineEditExpandTextDialog : ResizableDialog
{
	protected ExpandTextDialigMLE oMLE;
	protected PushButton oCancelPB;
	protected PushButton oOKPB;

	public virtual VO.MultiLineEdit MultiLineEdit
	{
		get
		{
			return oMLE;
		}
	}

	public virtual __Usual Cancel(params __Usual[] args)
	{
		// EndDialog returns 0 for Cancel and 1 for OK, so callers check the result to see whether
		// to use the edited text.
		this.EndDialog(0);
		return __Usual._NIL;
	}

	public virtual __Usual OK(params __Usual[] args)
	{
		this.EndDialog(1);
		return __Usual._NIL;
	}
}
