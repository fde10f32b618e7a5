using Domain;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Preferences;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Syntax;

namespace Desktop.Common.CommonDialogs
{
    /// <summary>
    /// The shared article dialogs that FileViewModelFactory and the article views are handed
    /// (bound in DesktopCommonModule): the MIDAFEN2 article selection over the main window.
    /// </summary>
    public class CommonArticleDialogs : ICommonArticleDialogs
    {
        private readonly GetMainWindow getMainWindow;
        private readonly IUserPreferenceService preferenceService;
        private readonly IColumnBuilderFactory columnBuilderFactory;
        private readonly IItemPropertyMapperFactory propertyMapperFactory;

        public CommonArticleDialogs(GetMainWindow getMainWindow, IUserPreferenceService preferenceService,
            IColumnBuilderFactory columnBuilderFactory, IItemPropertyMapperFactory propertyMapperFactory)
        {
            this.getMainWindow = getMainWindow;
            this.preferenceService = preferenceService;
            this.columnBuilderFactory = columnBuilderFactory;
            this.propertyMapperFactory = propertyMapperFactory;
        }

        public SelectSingleEntityResultSet<Article> SelectSingleArticleWithReadPermission(Maybe<DbFilter> filter)
        {
            var userClickedOk = false;
            Article selected = null;
            global::MIDAFEN2.Dialogs.ArticleSingleWithPermission(getMainWindow(), article =>
            {
                userClickedOk = true;
                selected = article;
            }, PermissionLevel.Read, filter.Else((DbFilter)null), preferenceService, columnBuilderFactory, propertyMapperFactory);
            return new SelectSingleEntityResultSet<Article>(userClickedOk, selected);
        }
    }
}
