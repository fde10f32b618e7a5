using XSharp;
using VO;
using Library_XSharp;
using Torvoza.Galtenix.Classes;

/// <summary>
/// Picks one occurrence (instance) specification field from the article instance field tree; the occurrence search adds it as a search attribute.
/// </summary>
public class OccurenceSpecFieldTreeSelectorDialog : DynamicFieldTreeSelectorDialog
{
	public OccurenceSpecFieldTreeSelectorDialog(object oOwner, Project oProject)
	{
		Owner = new __Usual(oOwner);
		Caption = Languages.Language.GetLang("LANG_CHOOSE_SEARCH_FIELD");
		Size = new Dimension(400, 500);
		oFieldTreeWindow = new OccurrenceFieldTreeWindow(this, oProject, new Point(0, 40), new Dimension(400, 460));
		oFieldTreeWindow.NotifySelectionChanged = true;
		oButtonDrawer = new OKCancelButtonDrawer(this);
		// OK stays off until a field node is chosen (TreeViewSelectionChanged enables it).
		oButtonDrawer.DisableOKButton();
	}
}
