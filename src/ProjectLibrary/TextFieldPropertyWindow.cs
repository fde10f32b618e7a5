using Languages;
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;

/// <summary>The text (comment) field's pane of the layout editor: the common field rows and the default text.</summary>
public class TextFieldPropertyWindow : FieldEditorPropWindow
{
	public TextFieldPropertyWindow(object oOwner, Project oProject, FieldPropDrawer oDrawer) : base(oOwner, oProject, oDrawer)
	{
		oDrawer.Add(Language.GetLang("LANG_DEFAULT"), oContainer.bind(new GUIElementText(new Dimension(250, 20)), new __Symbol("TextValue"), new __Symbol("DefaultText")));
		_DrawElements(oDrawer);
	}
}
