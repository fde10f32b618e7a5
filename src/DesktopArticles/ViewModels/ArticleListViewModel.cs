using Desktop.Common.Lists;
using Desktop.Common.MainViews;
using Desktop.Common.Panes;
using Desktop.Common.PaneTitles;
using Domain;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.ParametricItemList;
using Frontend.Infrastructure.Notification;
using Infrastructure.ORM;
using Languages;

namespace Desktop.Articles.ViewModels
{
    /// <summary>The list of the project's articles (the article perspective's main list).</summary>
    public class ArticleListViewModel : ListViewModel<Article>
    {
        public ArticleListViewModel(Mediator scope, ParametricItemListConfiguration configuration, IProject project, IPerspectiveModule module,
            IDbItemBuilderFactory itemMapperBuilderFactory, IColumnBuilder<Article> columnBuilder, ITitleHandler titleHandler,
            IParametricItemViewModelFactory<Article, ParametricItemListItemViewModel<Article>> viewModelFactory)
            : base(scope, configuration, project, module, itemMapperBuilderFactory, columnBuilder, titleHandler, viewModelFactory)
        {
        }

        public override string PaneName => Language.GetLang("LANG_ARTICLES");

        public override PaneDockPosition DefaultPaneDockPosition => PaneDockPosition.Main;

        protected override void SetInitialDefaultColumns(IColumnBuilder<Article> columnBuilder)
        {
            columnBuilder.SetDefaultColumn(article => article.Number, 100);
            columnBuilder.SetDefaultColumn(article => article.Name, 250);
        }

        protected override IDbItemBuilder<Article> GetBuilder() => ItemMapperBuilderFactory.Get<Article>();
    }
}
