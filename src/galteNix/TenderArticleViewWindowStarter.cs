using Torvoza.Galtenix.Classes;

/// <summary>
/// Opens a tender article (an article of the tender, table tender_article) in the article dialog,
/// stepping through the list window it was opened from.
/// </summary>
public class TenderArticleViewWindowStarter
{
    public virtual void Start(Project oProject, TenderArticle oTenderArticle, ListWindowCommon oListWindow)
    {
        new ArticleManagerOpenArticle(oTenderArticle, oListWindow, oProject);
    }
}
