/*
 * Shows the option window for a report id, with string key-value options.
 */
using System.Collections.Generic;

namespace Desktop.Common.Reports
{
    public interface IShowReportOptionWindow
    {
        void Show(int reportId, Dictionary<string, string> options);
    }
}
