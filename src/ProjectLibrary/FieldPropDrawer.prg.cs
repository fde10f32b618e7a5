/*
 * Builds the property pane for one layout field. Each row pairs a localized caption with an
 * editor, and every row except the last is bound through one shared container to a named property
 * of the edited field record. The type row is a combo box filled from a fixed list of type codes,
 * so the stored value is the code and the label is only displayed.
 */
using XSharp;
using VO;


/// <summary>
/// The FieldPropDrawer Component.<br/>
/// </summary>
public class FieldPropDrawer : DynamicGUIDrawer
{
	/// <summary>
	/// Unbound button placed as the last row; unlike the other rows, it is not tied to a record
	/// property through the container.
	/// </summary>
	public GUIElement oEnableBy;
	public GUIElement oHeight, oWidth, oFieldType;
	public GUIElementButton oIFDGuid;
	public GUIElementDBItemContainer oContainer;

	/// <summary>
	/// FieldPropDrawer(oDrawerProperties, oProject): the rows every field pane of the layout editor
	/// shows, bound in its own container: label, description, type (by its stored code), position,
	/// label display, width, height, read-only and the field that enables it.
	/// </summary>
	public FieldPropDrawer(__Usual oDrawerProperties, Torvoza.Galtenix.Classes.Project oProject) : base(oDrawerProperties)
	{
		__Array aTypes = new __Array(new __Usual[0]);
		// Each entry becomes {localized label, code}, and the label key is "LANG_FIELDTYPES_" plus
		// the code; for example, "N" reads LANG_FIELDTYPES_N.
		foreach (string cCode in new string[] { "C", "l", "N", "R", "P", "D", "X", "d", "B", "G" })
		{
			XSharp.RT.Functions.AAdd(aTypes, new __Array(new __Usual[] { Languages.Language.GetLang("LANG_FIELDTYPES_" + cCode), cCode }));
		}
		oContainer = new GUIElementDBItemContainer();
		oFieldType = new GUIElementComboBox(aTypes, 4, new Dimension(250, 20), __Usual._NIL, false);
		oWidth = new GUIElementNumeric(4, 0);
		oHeight = new GUIElementNumeric(4, 0);
		oEnableBy = new GUIElementButton("EnableBy", 1);
		// Rows are added in the order of these calls. bind ties the control's TextValue or Value
		// to the record property named by the second symbol.
		Add(Languages.Language.GetLang("LANG_LABEL"), oContainer.bind(new GUIElementText(new Dimension(250, 20)), new __Symbol("TextValue"), new __Symbol("Label")));
		Add(Languages.Language.GetLang("LANG_DESCRIPTION"), oContainer.bind(new GUIElementText(new Dimension(250, 20)), new __Symbol("TextValue"), new __Symbol("Description")));
		Add(Languages.Language.GetLang("LANG_TYPE"), oContainer.bind(oFieldType, new __Symbol("Value"), new __Symbol("Type")));
		Add(Languages.Language.GetLang("LANG_POSITION"), oContainer.bind(new GUIElementNumeric(3, 0), new __Symbol("Value"), new __Symbol("Position")));
		Add(Languages.Language.GetLang("LANG_LABEL_SHOW"), oContainer.bind(new GUIElementNumeric(1, 0), new __Symbol("Value"), new __Symbol("LabelShow")));
		Add(Languages.Language.GetLang("LANG_WIDTH"), oContainer.bind(oWidth, new __Symbol("Value"), new __Symbol("Width")));
		Add(Languages.Language.GetLang("LANG_HEIGHT"), oContainer.bind(oHeight, new __Symbol("Value"), new __Symbol("Height")));
		Add(Languages.Language.GetLang("LANG_READ_ONLY"), oContainer.bind(new GUIElementLogical(), new __Symbol("Value"), new __Symbol("ReadOnly")));
		Add(Languages.Language.GetLang("LANG_ENABLED_BY"), oEnableBy);
	}
}
