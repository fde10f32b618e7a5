using Torvoza.Galtenix.Classes;

/// <summary>The date field's pane of the layout editor: the common field rows.</summary>
public class DateFieldPropertyWindow : FieldEditorPropWindow
{
	public DateFieldPropertyWindow(object oOwner, Project oProject, FieldPropDrawer oDrawer) : base(oOwner, oProject, oDrawer)
	{
		_DrawElements(oDrawer);
	}
}
