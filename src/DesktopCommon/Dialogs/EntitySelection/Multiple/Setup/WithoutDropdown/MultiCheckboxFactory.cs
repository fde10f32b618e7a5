/*
 * Shows the modal multi-checkbox dialog for a report. Each call creates a fresh view model from
 * the injection factory, configures it and shows its view through a newly created dialog helper.
 * The database and property mapper factories are only handed on to the base class.
 */
using Desktop.Common.Dialogs.MultiCheckbox;
using Frontend.Infrastructure;
using Frontend.WPF.Dialogs;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;

namespace Desktop.Common.Dialogs.EntitySelection.Multiple.Setup.WithoutDropdown
{
    public class MultiCheckboxFactory<T> : ReportDialogFactory<MultiCheckboxDialogConfiguration>
    {
        private readonly IInjectionFactory<MultiCheckboxDialogViewModel> dialogFactory;

        public MultiCheckboxFactory(
            IInjectionFactory<IDialogHelper> dialogHelper,
            IDbItemBuilderFactory mapperBuilderFactory,
            IItemPropertyMapperFactory propertyMapperFactory,
            IInjectionFactory<MultiCheckboxDialogViewModel> dialogFactory)
            : base(dialogHelper, mapperBuilderFactory, propertyMapperFactory)
        {
            this.dialogFactory = dialogFactory;
        }

        public override void ConfigureAndDisplayDialog(MultiCheckboxDialogConfiguration configuration)
        {
            var viewModel = dialogFactory.Create();
            // The view model is configured before its view is shown, so the dialog opens with the
            // given settings.
            viewModel.Configure(configuration);
            DialogHelper.Create().ShowModal(viewModel.View);
        }
    }
}
