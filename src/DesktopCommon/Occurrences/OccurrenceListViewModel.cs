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

namespace Desktop.Common.Occurrences
{
    /// <summary>The list of occurrences (the articles placed in rooms), with each occurrence's article.</summary>
    public class OccurrenceListViewModel : ListViewModel<Occurrence>
    {
        public OccurrenceListViewModel(Mediator scope, ParametricItemListConfiguration configuration, IProject project, IPerspectiveModule module,
            IDbItemBuilderFactory itemMapperBuilderFactory, IColumnBuilder<Occurrence> columnBuilder, ITitleHandler titleHandler,
            IParametricItemViewModelFactory<Occurrence, ParametricItemListItemViewModel<Occurrence>> viewModelFactory)
            : base(scope, configuration, project, module, itemMapperBuilderFactory, columnBuilder, titleHandler, viewModelFactory)
        {
        }

        public override string PaneName => Language.GetLang("LANG_OCCURRENCES");

        public override PaneDockPosition DefaultPaneDockPosition => PaneDockPosition.Main;

        protected override void SetInitialDefaultColumns(IColumnBuilder<Occurrence> columnBuilder)
        {
            columnBuilder.SetDefaultColumn(occurrence => occurrence.Article, article => article.Number, 100);
            columnBuilder.SetDefaultColumn(occurrence => occurrence.Article, article => article.Name, 250);
            columnBuilder.SetDefaultColumn(occurrence => occurrence.Quantity, 60);
        }

        protected override IDbItemBuilder<Occurrence> GetBuilder() => ItemMapperBuilderFactory.Get<Occurrence>().Including(occurrence => occurrence.Article);
    }
}
