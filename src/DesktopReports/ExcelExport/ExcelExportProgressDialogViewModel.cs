/*
 * Drives the Excel export progress dialog. Run starts the export service on an STA task through a
 * TaskController, then shows the dialog. Service events and row progress reports update the bound
 * properties on the view's dispatcher: the page count feeds TotalPages, page changes rebuild
 * Message as "sheet (position/total)", and row reports set the row counters and a "row/total"
 * string. Cancel forwards to the task controller, which is created with an action that closes the
 * view.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using Integration.Office;
using Languages;
using Integration.Office.ExcelExport;
using Domain;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Multithreading;
using Frontend.Infrastructure.Notification.UserNotification;
using Frontend.WPF.Dialogs;
using Frontend.WPF.ViewModel;

namespace Desktop.Reports.ExcelExport
{
	public class ExcelExportProgressDialogViewModel : ViewModelBase<ExcelExportProgressDialogView>
	{
		private readonly ExcelExportService service;
        private readonly IProgress<RowProgress> progress;
		private TaskController taskController;

		public ExcelExportProgressDialogViewModel(ExcelExportProgressDialogView view, ExcelExportService service) : base(view)
		{
            // Starts at 0 of 100 until the first row report replaces both values.
            TotalRows = 100;
            CurrentRow = 0;
            Message = Language.GetLang("LANG_PREPARING_TO_EXPORT");

            this.service = service;
            // TotalPages is only stored here; it is shown through the next page-change message.
            this.service.PageCountLoaded += totalPageCount => TotalPages = totalPageCount;
            this.service.CurrentPageChanged += OnCurrentPageChanged;

            // Row progress from the export service is routed to Report.
            progress = new ProgressNotifier<RowProgress>(Report);

            CancelCommand = new DelegateCommand(() => OnCancel());
		}

        public DelegateCommand CancelCommand { get; }

        public int TotalRows { get; private set; }
        public int TotalPages { get; private set; }
        public int CurrentRow { get; private set; }

        public string Message { get; private set; }

        public string CurrentProgress { get; private set; }

        public void Run(Domain.ExcelExport export)
		{
			// The controller is created on the first Run only and reused on later calls.
			if (taskController == null)
			{
                taskController = new TaskController(() =>
                {
                    View.Close();
                }, View.Dispatcher);
            }

            // The second delegate is empty, so no extra work is attached beyond the controller's
            // own close action.
            taskController.StartSTA(() =>
            {
                service.Run(export, progress);
            }, () =>
            {
            });

            // The task is started first, and the dialog is shown afterwards on this thread.
            DialogServiceBase.CommonDialogService.ShowDialog(View);
        }

        private void Report(RowProgress rowProgress)
        {
            // Dispatcher.Invoke is synchronous, so the worker waits until the UI thread runs this
            // at Background priority.
            View.Dispatcher.Invoke(() =>
            {
                TotalRows = rowProgress.TotalRows;
                CurrentRow = rowProgress.CurrentRow;

                // For example, row 37 of 120 shows as "37/120".
                CurrentProgress = $@"{CurrentRow}/{TotalRows}";

                Notify(() => TotalRows);
                Notify(() => CurrentRow);
                Notify(() => CurrentProgress);
            }, System.Windows.Threading.DispatcherPriority.Background);
        }

        private void OnCancel()
		{
			// Cancelling before any Run does nothing, because no controller exists yet.
			taskController?.Cancel();
        }

        private void OnCurrentPageChanged(ExcelExportPage page)
        {
            View.Dispatcher.Invoke(() =>
            {
                // For example, the sheet "Rooms" at position 2 of 5 pages reads "Rooms (2/5)".
                Message = $@"{page.SheetName} ({page.Position}/{TotalPages})";
                Notify(() => Message);
            }, System.Windows.Threading.DispatcherPriority.Background);
        }
    }
}
