/*
 * Hosts a FileViewModel in a modal dialog window. The constructor builds the inner view model and
 * wires its close and cancel events to set DialogResult and close the view. Closing, whether from
 * the window or through CloseCommand, unloads the inner view model and detaches its view handlers
 * from the module.
 */
#region Using Directives

using Desktop.Common.MainViews;
using Domain;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.ViewModel;
using Languages;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

#endregion

namespace Desktop.Common.Files
{
    public class FileDialogViewModel : ViewModelBase<FileDialogView>
    {
        private readonly IPerspectiveModule module;

        #region Constructors

        public FileDialogViewModel(FileDialogView view, FileMeta file, FileViewModelFactory fileViewModelFactory, IPerspectiveModule module)
            : base(view)
        {
            this.module = module;

            // The inner view model is created for the modal context, and the event wiring and
            // Title below depend on it.
            Dialog = fileViewModelFactory.Create(file, DialogContext.Modal);

            View.DialogClosing += OnDialogClosing;
            Dialog.CloseDialog += OnClose;
            Dialog.CancelDialog += OnCancel;

            CloseCommand = new DelegateCommand(ExecuteClose);

            // Title is raised once here because it reads Dialog, which exists only after the
            // factory call above.
            Notify("Title");
        }

        #endregion

        #region Properties

        public FileViewModel Dialog { get; private set; }

        public ICommand CloseCommand { get; private set; }

        public string Title
        {
            // Falls back to the generic file caption while there is no inner view model or it has
            // no title.
            get { return Dialog?.Title ?? Language.GetLang("LANG_FILE"); }
        }
        #endregion

        #region Methods

        private void ExecuteClose(object o)
        {
            // The command runs the same unloading and handler removal as the window's closing
            // event, then closes with a true result.
            OnDialogClosing();
            OnClose();
        }

        private void OnDialogClosing()
        {
            // The null-conditional calls let cleanup go on even when the module, its views or the
            // inner view model are missing.
            Dialog?.Unload();
            module?.Views?.RemoveHandlersFor(Dialog);
        }

        private void OnClose()
        {
            DialogResult = true;
            View.Close();
        }

        private void OnCancel()
        {
            DialogResult = false;
            View.Close();
        }

        #endregion
    }
}
