using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Reports;
using Domain;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.ViewModels;

namespace Desktop.Reports
{
    /// <summary>The report the report details dialog shows, and its content; its run command builds the report.</summary>
    public class PdfReportDetailsDialogViewModel : ViewModel
    {
        private readonly IReportGenerator reportGenerator;
        private Report report;

        public PdfReportDetailsDialogViewModel(IReportGenerator reportGenerator)
        {
            this.reportGenerator = reportGenerator;
            RunCommand = new AsyncDelegateCommand(RunAsync);
        }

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

        /// <summary>Builds the report with the dialog's options, as the report menu builds a report without filters.</summary>
        public AsyncDelegateCommand RunCommand { get; }

        private Task RunAsync(CancellationToken cancellationToken)
        {
            // The generator's option string of no options throws (GenerateFixedOptions), so none is the empty string.
            return ContentVm.ExtraFieldValues.Count == 0
                ? reportGenerator.GenerateAsync(report.Id, string.Empty, cancellationToken: cancellationToken)
                : reportGenerator.GenerateAsync(report.Id, new Dictionary<string, string>(ContentVm.ExtraFieldValues), cancellationToken: cancellationToken);
        }
    }
}
