/*
 * Shows the change-log entries of an article. The shared log list base class calls the filter
 * method only when exactly one article is selected, then reloads its rows with that filter.
 */
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.MainViews;
using Desktop.Common.PaneTitles;
using Domain;
using Frontend.Controls.WPF.GridListView;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.ParametricItemList;
using Frontend.Infrastructure.Notification;
using Infrastructure.ORM;
using Infrastructure.ORM.Filter;
using Infrastructure.ORM.Property.Mapper;

namespace Desktop.Common.Logs.LogEntries
{
    public class ArticleLogViewModel : LogEntryViewModel<ArticleLogEntry, Article>
    {
        public ArticleLogViewModel(Mediator scope, ParametricItemListConfiguration configuration,
            IProject project, IPerspectiveModule module, IItemPropertyMapper<ArticleLogEntry> itemPropertyMapper,
            IDbItemBuilderFactory itemMapperBuilderFactory, IColumnBuilder<ArticleLogEntry> columnBuilder,
            ITitleHandler titleHandler, IParametricItemViewModelFactory<ArticleLogEntry, ParametricItemListItemViewModel<ArticleLogEntry>> viewModelFactory) 
            : base(scope, configuration, project, module, itemPropertyMapper, itemMapperBuilderFactory, columnBuilder, titleHandler, viewModelFactory)
        {
        }
        
        protected override DbFilter CreateLogEntryFilter(IEnumerable<Article> selection)
        {
            // The base class calls this only after checking that the selection holds a single
            // item, so First() is that article. Entries are matched on the id of the article they
            // reference, so every change recorded for that one article is listed.
            return DbFilter.For<ArticleLogEntry>(f => f.Where(a => a.Article.Id).IsEqualTo(selection.First().Id));
        }
    }
}
