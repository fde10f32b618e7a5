using VO;

/// <summary>The group of a form's radio element (GUIElementRadio), filled with its radio buttons.</summary>
public class _RadioButtonGroup : RadioButtonGroup
{
	public _RadioButtonGroup(object oOwner, object nId, object oPoint, object oDimension, object cText)
		: base(oOwner, nId, oPoint, oDimension, cText)
	{
	}
}
