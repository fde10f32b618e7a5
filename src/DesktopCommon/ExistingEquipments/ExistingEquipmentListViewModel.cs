using Desktop.Common.Lists;
using Desktop.Common.MainViews;
using Desktop.Common.PaneTitles;
using Domain;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.ParametricItemList;
using Frontend.Infrastructure.Notification;
using Infrastructure.ORM;
using Languages;

namespace Desktop.Common.ExistingEquipments
{
    /// <summary>The list of the project's existing equipment, with each item's article.</summary>
    public class ExistingEquipmentListViewModel : ListViewModel<ExistingEquipment>
    {
        public ExistingEquipmentListViewModel(Mediator scope, ParametricItemListConfiguration configuration, IProject project, IPerspectiveModule module,
            IDbItemBuilderFactory itemMapperBuilderFactory, IColumnBuilder<ExistingEquipment> columnBuilder, ITitleHandler titleHandler,
            IParametricItemViewModelFactory<ExistingEquipment, ParametricItemListItemViewModel<ExistingEquipment>> viewModelFactory)
            : base(scope, configuration, project, module, itemMapperBuilderFactory, columnBuilder, titleHandler, viewModelFactory)
        {
        }

        public override string PaneName => Language.GetLang("LANG_EXISTING_EQUIPMENT");

        protected override IDbItemBuilder<ExistingEquipment> GetBuilder() => ItemMapperBuilderFactory.Get<ExistingEquipment>().Including(item => item.Article);
    }
}
