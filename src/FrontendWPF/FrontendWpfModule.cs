using Frontend.Infrastructure;
using Frontend.Infrastructure.DI;
using Frontend.WPF.Dialogs;
using Frontend.WPF.Services;

namespace Frontend.WPF
{
    /// <summary>
    /// The bindings of the WPF framework services.
    /// </summary>
    public class FrontendWpfModule : IoCModule
    {
        public override void Load()
        {
            Bind<IGaltenixClientApplication>().ToMethod(context => GaltenixClient.Current);
            Bind<GetMainWindow>().ToConstant(new GetMainWindow(() => GaltenixClient.Current?.MainWindow));
            Bind<IDialogHelper>().To<DialogHelper>();
            Bind<IWpfUtilWrapper>().To<WpfUtilWrapper>();
            Bind<IMessageBoxService>().To<MessageBoxService>();
            Bind<IErrorDialogService>().To<ErrorDialogService>();
            Bind<IOpenFileDialogService>().To<OpenFileDialogService>();
            Bind<ITaskDialogService>().To<TaskDialogService>();
            Bind<IDialogService>().ToMethod(context => DialogServiceBase.CommonDialogService);
            Bind<Icons.IIconHelper>().To<Icons.IconHelper>();
        }
    }
}
