using Languages;
using Torvoza.Galtenix.Classes;
using XSharp;

/// <summary>The yes/no field's pane of the layout editor (also the pane of types without one): the common field rows and the default.</summary>
public class LogicalFieldPropertyWindow : FieldEditorPropWindow
{
	public LogicalFieldPropertyWindow(object oOwner, Project oProject, FieldPropDrawer oDrawer) : base(oOwner, oProject, oDrawer)
	{
		oDrawer.Add(Language.GetLang("LANG_DEFAULT"), oContainer.bind(new GUIElementLogical(), new __Symbol("Value"), new __Symbol("DefaultLogic")));
		_DrawElements(oDrawer);
	}
}
