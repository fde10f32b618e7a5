using XSharp;
using VO;
using Library_XSharp;
using Torvoza.Galtenix.Classes;

/// <summary>
/// Picks one room requirement (RFP) field from the RFP field tree; the room search adds the picked field as a search attribute.
/// </summary>
public class RFPFieldTreeSelectorDialog : DynamicFieldTreeSelectorDialog
{
	public RFPFieldTreeSelectorDialog(object oOwner, Project oProject)
	{
		Owner = new __Usual(oOwner);
		Caption = Languages.Language.GetLang("LANG_CHOOSE_SEARCH_FIELD");
		Size = new Dimension(400, 500);
		oFieldTreeWindow = new RFPFieldTreeWindow(this, oProject, new Point(0, 40), new Dimension(400, 460));
		oFieldTreeWindow.NotifySelectionChanged = true;
		oButtonDrawer = new OKCancelButtonDrawer(this);
		// OK stays off until a field node is chosen (TreeViewSelectionChanged enables it).
		oButtonDrawer.DisableOKButton();
	}
}
