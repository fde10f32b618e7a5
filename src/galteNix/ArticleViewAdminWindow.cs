using Torvoza.Galtenix.Classes;

/// <summary>
/// The article view filters: the types of article_view_type and, per type, the group elements of
/// article_view; changes are told to the article manager's view filter manager.
/// </summary>
public class ArticleViewAdminWindow : DynamicViewFilterAdminWindow
{
    public ArticleViewAdminWindow(object oOwner, Project oProject)
        : base(oOwner, oProject)
    {
        this.Caption = Languages.Language.GetLang("LANG_VIEW_FILTER");
        var oViewFilterManager = ((ArticleManager)oProject.ArticleManager).ArticleViewFilterManager;
        var oDetailWin = new DynamicViewFilterAdminDetailWindow(this, oProject, "article_view", "article_view_type", "type");
        oDetailWin.ViewFilterManager = oViewFilterManager;
        var oTreesWin = new DynamicViewFilterSelectionWindow(this, oProject, oProject.ArticleTypeWindowCache, new ArticleViewFilter(oProject), "article_view", "article_view_type");
        oTreesWin.ViewFilterManager = oViewFilterManager;
        _SetPanes(oDetailWin, oTreesWin);
    }
}
