using XSharp;
using VO;
using Library_XSharp;
using Torvoza.Galtenix.Classes;

/// <summary>
/// Picks one article specification field from the article type field tree; the article and room-article searches add it as a search attribute.
/// </summary>
public class ArticleSpecFieldTreeSelectorDialog : DynamicFieldTreeSelectorDialog
{
	public ArticleSpecFieldTreeSelectorDialog(object oOwner, Project oProject)
	{
		Owner = new __Usual(oOwner);
		Caption = Languages.Language.GetLang("LANG_CHOOSE_SEARCH_FIELD");
		Size = new Dimension(400, 500);
		oFieldTreeWindow = new ArticleFieldTreeWindow(this, oProject, new Point(0, 40), new Dimension(400, 460));
		oFieldTreeWindow.NotifySelectionChanged = true;
		oButtonDrawer = new OKCancelButtonDrawer(this);
		// OK stays off until a field node is chosen (TreeViewSelectionChanged enables it).
		oButtonDrawer.DisableOKButton();
	}
}
