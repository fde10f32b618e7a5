/*
 * Declares how the sync log dialog is shown with its close-parent callback, how it hosts child
 * modal dialogs, and how it closes itself through CloseIfNoErrors.
 */
using System;
using System.Windows.Controls;
using Frontend.WPF.ViewModel;

namespace AddIns.UI.Logging
{
    public interface ISyncLogDialogService
    {
        void Show(Action closeParentDialogCallback, string title);

        bool ShowChildModalDialog(UserControl userControl, ViewModelBase viewModel, string windowTitle);

        void ClearRequestCloseParentCallback();

        bool CloseIfNoErrors();
    }
}
