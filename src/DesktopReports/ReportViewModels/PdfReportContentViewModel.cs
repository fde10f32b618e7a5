using System.Collections.Generic;
using Frontend.WPF.ViewModels;

namespace Desktop.Reports
{
    /// <summary>
    /// The content of a PDF report as its details dialog shows it: the extra field values (report
    /// options) the report was requested with.
    /// </summary>
    public class PdfReportContentViewModel : ViewModel
    {
        private IReadOnlyDictionary<string, string> extraFieldValues = new Dictionary<string, string>();

        public IReadOnlyDictionary<string, string> ExtraFieldValues
        {
            get => extraFieldValues;
            private set => SetProperty(ref extraFieldValues, value);
        }

        /// <summary>Takes the options of the request; none leaves the report without extra values.</summary>
        public void SetExtraFieldValues(Dictionary<string, string> options)
        {
            ExtraFieldValues = options ?? new Dictionary<string, string>();
        }
    }
}
