using VO;

/// <summary>
/// The check box of the form's logical elements (GUIElementLogical).
/// </summary>
public class _CheckBox : CheckBox
{
	public _CheckBox(object oOwner, object nId, object oPoint, object oDimension, object cText, object kStyle)
		: base(oOwner, nId, oPoint, oDimension, cText, kStyle)
	{
	}

}
