using Frontend.WPF.ViewModels;
using Integration.IFCImport.Systems.View;

namespace Integration.IFCImport.Systems.ViewModel
{
    public class MainWindowViewModel : ViewModel<MainWindow>
    {
        /// <summary>
        /// The window's close check is handed on to the inner view's view model.
        /// </summary>
        public MainWindowViewModel(MainWindow view, MidafenImportView innerView) : base(view)
        {
            this.InnerDialogView = innerView;
        }

        public MidafenImportView InnerDialogView
        {
            get;
            private set;
        }

        public override bool CanClose()
        {
            // Closing is allowed when the inner view's DataContext is not an IViewModelBase; otherwise
            // that view model decides.
            return !(this.InnerDialogView.DataContext is Frontend.WPF.ViewModel.IViewModelBase viewModel) || viewModel.CanClose();
        }

    }
}
