using VO;

/// <summary>One radio button of a form's radio element (GUIElementRadio).</summary>
public class _RadioButton : RadioButton
{
	public _RadioButton(object oOwner, object nId, object oPoint, object oDimension, object cText)
		: base(oOwner, nId, oPoint, oDimension, cText)
	{
	}
}
