/*
 * Holds the reports API address; a null address means not configured.
 */
using System;

namespace Desktop.Reports.ApiClients
{
    public class ReportOptions
    {
        public bool Configured => Address != null;

        public Uri Address { get; set; }
    }
}
