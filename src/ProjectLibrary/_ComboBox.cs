using XSharp;

public class _ComboBox : VO.ComboBox
{
	/// <summary>VO ComboBox(oOwner, nId, oPoint, oDimension, kComboType, kStyle); the stand-in has one kind of combo box.</summary>
	public _ComboBox(object oOwner, object nId = null, object oPoint = null, object oDimension = null, object kComboType = null, object kStyle = null)
		: base(oOwner, nId, oPoint, oDimension, kStyle)
	{
	}

	/// <summary>
	/// The override exposes both the getter and the setter, passing each straight to the base
	/// property.
	/// </summary>
	public override __Usual CurrentText { get { return base.CurrentText; } set { base.CurrentText = value; } }
}
