using Torvoza.Galtenix.Classes;

/// <summary>
/// Opens the specification of a tender article: the article dialog, which shows the article's
/// specification fields and always reads them afresh (so lForceReload needs no step of its own).
/// </summary>
public class TenderArticleSpecificationWindowStarter
{
    public virtual void Start(Project oProject, TenderArticle oTenderArticle, ListWindowCommon oListWindow, bool lForceReload)
    {
        new ArticleManagerOpenArticle(oTenderArticle, oListWindow, oProject);
    }
}
