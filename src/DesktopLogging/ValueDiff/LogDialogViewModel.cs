/*
 * Holds the selected log record and exposes row view models built from it. SetLogRecord swaps the
 * record, then calls Notify for each dependent property name. Every getter returns null while no
 * record is set.
 */
using Frontend.WPF.ViewModels;
using Torvoza.Galtenix.View.LogDialog;

namespace Torvoza.Galtenix.ViewModel.LogDialog
{
    using ViewModel = Frontend.WPF.ViewModels.ViewModel;

    public class LogDialogViewModel : ViewModel
    {
        private ILogRecord model;

        public LogDialogViewModel(LogDialogView view)
        {
            View = view;
            View.DataContext = this;
        }

        public bool IsEnabled { get { return model != null; } }

        public LogDialogView View { get; private set; }
        /// <summary>
        /// Each read builds a new view model and control, recomputing the diff every time the
        /// property is read.
        /// </summary>
        public LogDialogContextDiffViewModel QuickDiff { get { return model != null ? new LogDialogContextDiffViewModel(model.OldValue, model.NewValue) : null; } }
        public LogDialogDiffViewModel FullDiff { get { return model != null ? new LogDialogDiffViewModel(model.OldValue, model.NewValue) : null; } }
        public LogDialogPropertyViewModel OldValue { get { return model != null ? new LogDialogPropertyViewModel(string.Empty, model.OldValue) : null; } }
        public LogDialogPropertyViewModel NewValue { get { return model != null ? new LogDialogPropertyViewModel(string.Empty, model.NewValue) : null; } }

        /// <summary>
        /// Passing null disables the dialog: IsEnabled becomes false and all row getters return
        /// null.
        /// </summary>
        public void SetLogRecord(ILogRecord model)
        {
            this.model = model;
            Notify("QuickDiff");
            Notify("FullDiff");
            Notify("OldValue");
            Notify("NewValue");
            Notify("IsEnabled");
        }
    }
}
