using Frontend.Infrastructure.Notification;

namespace Desktop.Articles.Managers
{
    /// <summary>
    /// The properties an article takes over from its article level: the view filters and the
    /// sub-article categories, within the dialog's mediator scope.
    /// </summary>
    public class ArticleLevelInheritedPropertiesManager
    {
        public ArticleLevelInheritedPropertiesManager(Mediator scope, ArticleViewFilterHandler viewFilterHandler, SubArticleCategoryService subArticleCategoryService)
        {
            Scope = scope;
            ViewFilterHandler = viewFilterHandler;
            SubArticleCategoryService = subArticleCategoryService;
        }

        public Mediator Scope { get; }

        public ArticleViewFilterHandler ViewFilterHandler { get; }

        public SubArticleCategoryService SubArticleCategoryService { get; }
    }
}
