using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.MainViews;
using Desktop.Common.Occurrences.ExternalComparison.Rows;
using Desktop.Common.Occurrences.ExternalComparison.Rows.RowImplementations;
using Desktop.Common.PaneTitles;
using Domain;
using Frontend.Controls.WPF.GridListView;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.MultiThreading;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Preferences;
using Frontend.Integration.ConnectionStatus;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.ExternalDataSources.Articles;
using Languages;

namespace Desktop.Common.Occurrences.ExternalComparison
{
    /// <summary>
    /// The occurrence match list pane of the article perspective (the IFC viewer compares the
    /// focused pane's type with it): the selected articles are matched with the model's articles;
    /// the linked ones give the matcher's rows (room key read with the rooms), the others their
    /// planned occurrences.
    /// </summary>
    public class OccurrenceMatchListInArticlePerspectivePaneViewModel : OccurrenceMatchListPaneViewModelBase
    {
        private readonly IIfcConfigurationProvider configurationProvider;
        private readonly IUserPreferenceService preferenceService;

        public OccurrenceMatchListInArticlePerspectivePaneViewModel(Mediator scope, IOccurrenceMatchResultRowViewModelProvider rowProvider,
            IFrontendExternalDataSourceRegistry externalDataSourceRegistry, IAsyncHelper asyncHelper, IPerspectiveModule module,
            ITitleGenerationRules titleGenerationRules, IItemPropertyMapperFactory itemPropertyMapperFactory,
            IIfcConfigurationProvider configurationProvider, IUserPreferenceService preferenceService)
            : base(scope, rowProvider, externalDataSourceRegistry, asyncHelper, module, titleGenerationRules, itemPropertyMapperFactory)
        {
            this.configurationProvider = configurationProvider;
            this.preferenceService = preferenceService;
            SelectionEventHandler = new SelectionEventHandler(scope, GetType(), new List<Type>());
        }

        protected override void OnSubscribeToEvents()
        {
            base.OnSubscribeToEvents();
            SelectionEventHandler.Add<Article>(OnArticleSelectionChanged);
        }

        protected override void OnUnsubscribeFromEvents()
        {
            base.OnUnsubscribeFromEvents();
            SelectionEventHandler.RemoveAllHandlersFor<Article>();
        }

        protected override void SetupColumns()
        {
            ColumnDefinitions = new ColumnManager(nameof(OccurrenceMatchListInArticlePerspectivePaneViewModel), new IGridListViewColumnDefinition[]
            {
                new GridListColumnDefinition(nameof(BaseRowViewModel.StatusMessage), Language.GetLang("LANG_STATUS")),
                new GridListColumnDefinition(nameof(BaseRowViewModel.ArticleNumber), Language.GetLang("LANG_ARTICLE_NUMBER")),
                new GridListColumnDefinition(nameof(BaseRowViewModel.ArticleName), Language.GetLang("LANG_ARTICLE_NAME")),
                new GridListColumnDefinition(nameof(BaseRowViewModel.RoomNumber), Language.GetLang("LANG_ROOM_NUMBER")),
                new GridListColumnDefinition(nameof(BaseRowViewModel.RoomName), Language.GetLang("LANG_ROOM_NAME")),
                new GridListColumnDefinition(nameof(BaseRowViewModel.PlannedQuantity), Language.GetLang("LANG_QUANTITY")),
                new GridListColumnDefinition(nameof(BaseRowViewModel.ModelledQuantity), Language.GetLang("LANG_IFC")),
            }, preferenceService);
        }

        protected override void FireLinkedItemSelectionChanged()
        {
            OnArticleSelectionChanged(Scope.For<Article>().Selection.Get().ToList());
        }

        private void OnArticleSelectionChanged(List<Article> articles)
        {
            ClearItems();
            if (!IsConnected || !articles.Any())
                return;

            var matches = ExternalDataSourceRegistry.GetCurrentDataSource().GetObjectHandler<Article, IExternalArticle>().GetMatchResult(articles);
            var roomAttributes = new List<IAttributeDefinition> { configurationProvider.GetCurrentRoomAttributeConfiguration().KeyAttributeDefinition.GaltenixAttributeDefinition };
            var rows = RowProvider.GetRowViewModelsForLinkedItems(matches.Linked, roomAttributes)
                .Concat(RowProvider.GetRowViewModelsForArticles(matches.OnlyGaltenix, roomAttributes));
            foreach (var row in rows)
                Items.Add(row);
            Notify(() => LoadingStatus);
        }
    }
}
