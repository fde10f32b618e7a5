using XSharp;
using VO;


/// <summary>
/// The FieldPropDrawer Component.<br/>
/// </summary>
public class FieldPropDrawer : DynamicGUIDrawer
{
	/// <summary>
	/// Holds element references only; no behaviour is defined here.
	/// </summary>
	public GUIElement oEnableBy;
	public GUIElement oHeight, oWidth, oFieldType;
	public GUIElementButton oIFDGuid;
	public GUIElementDBItemContainer oContainer;
}
