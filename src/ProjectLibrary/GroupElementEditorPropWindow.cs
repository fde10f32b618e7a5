using Languages;
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;

/// <summary>The group element pane of the layout editor: label, help text, position, template and label alignment.</summary>
public class GroupElementEditorPropWindow : TabEditorWindowNew
{
	public GroupElementEditorPropWindow(object oOwner, Project oProject) : base(oOwner, oProject)
	{
		DynamicGUIDrawer oDrawer = new DynamicGUIDrawer();
		oDrawer.Add(Language.GetLang("LANG_LABEL"), oContainer.bind(new GUIElementText(new Dimension(250, 20)), new __Symbol("TextValue"), new __Symbol("Label")));
		oDrawer.Add(Language.GetLang("LANG_HELP_TEXT"), oContainer.bind(new GUIElementText(new Dimension(250, 20)), new __Symbol("TextValue"), new __Symbol("HelpText")));
		oDrawer.Add(Language.GetLang("LANG_POSITION"), oContainer.bind(new GUIElementNumeric(3, 0), new __Symbol("Value"), new __Symbol("Position")));
		oDrawer.Add(Language.GetLang("LANG_TEMPLATE"), oContainer.bind(new GUIElementText(new Dimension(250, 20)), new __Symbol("TextValue"), new __Symbol("Template")));
		oDrawer.Add(Language.GetLang("LANG_ALIGNMENT"), oContainer.bind(new GUIElementNumeric(5, 0), new __Symbol("Value"), new __Symbol("OwnerAlignment")));
		_DrawElements(oDrawer);
	}
}
