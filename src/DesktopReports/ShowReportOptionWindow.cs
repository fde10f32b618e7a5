/*
 * Requests the report option dialog by publishing a RequestReportDialog message, carrying the
 * report id and options, on the global messenger. Showing the dialog is left to whatever handles
 * that message.
 */
using Desktop.Common.Events;
using Desktop.Common.Reports;
using Frontend.Infrastructure.DI;
using static Frontend.Infrastructure.Notification.Messenger;
using System.Collections.Generic;

namespace Desktop.Reports
{
    public class ShowReportOptionWindow : IShowReportOptionWindow
    {
        public void Show(int reportId, Dictionary<string, string> options)
        {
            GlobalMessenger.Publish(new RequestReportDialog(reportId, options));
        }
    }
}
