using Domain;
using Frontend.WPF.ViewModels;

namespace Desktop.Reports
{
    /// <summary>The report the report details dialog shows, and its content.</summary>
    public class PdfReportDetailsDialogViewModel : ViewModel
    {
        private Report report;

        public Report Report
        {
            get => report;
            set
            {
                SetProperty(ref report, value);
                Notify(nameof(Name));
            }
        }

        public string Name => report?.Name;

        public PdfReportContentViewModel ContentVm { get; } = new PdfReportContentViewModel();
    }
}
