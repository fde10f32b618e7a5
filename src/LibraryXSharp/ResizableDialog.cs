using VO;

/// <summary>
/// A dialog window the user can resize; its controls follow through their OwnerAlignment.
/// </summary>
public class ResizableDialog : DialogWindow
{
	public ResizableDialog()
	{
	}

	public ResizableDialog(object oOwner, object xResourceID = null, object lModal = null)
		: base(oOwner, xResourceID, lModal)
	{
	}
}
