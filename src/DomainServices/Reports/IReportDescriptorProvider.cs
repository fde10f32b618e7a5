/*
 * Returns report descriptors for the requested report flag numbers.
 */
namespace Domain.Services.Reports
{
    using global::System.Collections.Generic;

    public interface IReportDescriptorProvider
    {
        IEnumerable<ReportDescriptor> GetReports(string[] reportFlagNumbersToGet);
    }
}
