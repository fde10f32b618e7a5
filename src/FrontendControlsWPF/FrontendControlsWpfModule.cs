using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.ParametricItemList;
using Frontend.Controls.WPF.Progress;
using Frontend.Infrastructure.DI;

namespace Frontend.Controls.WPF
{
    /// <summary>
    /// The bindings of the control library's services.
    /// </summary>
    public class FrontendControlsWpfModule : IoCModule
    {
        public override void Load()
        {
            Bind<IBackgroundProgressDialogService>().To<BackgroundProgressDialogService>();
            Bind<Frontend.Infrastructure.Progress.IProgressDialogService>().To<BackgroundProgressDialogService>();
            Bind<ILoadingMessageService>().To<LoadingMessageService>();
            Bind<IColumnBuilderFactory>().To<ColumnBuilderFactory>();
            Bind<IColumnBuilder>().To<ColumnBuilder>();
            Bind(typeof(IColumnBuilder<>)).To(typeof(ColumnBuilder<>));
            Bind(typeof(IParametricItemViewModelFactory<,>)).To(typeof(ParametricItemViewModelFactory<,>));
        }
    }
}
