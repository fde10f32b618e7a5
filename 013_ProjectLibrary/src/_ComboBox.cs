using XSharp;

public class _ComboBox : VO.ComboBox
{
	/// <summary>
	/// The override exposes both the getter and the setter, passing each straight to the base
	/// property.
	/// </summary>
	public override __Usual CurrentText { get { return base.CurrentText; } set { base.CurrentText = value; } }
}
