/*
 * Loads the reports that have the given flag numbers straight from the database and wraps each one
 * in a ReportDescriptor.
 */
using System.Collections.Generic;
using System.Linq;
using Infrastructure.ORM;

namespace Domain.Services.Reports
{
    public class ReportDescriptor
    {
        public ReportDescriptor( Report report )
        {
            this.Report = report;
        }

        public Report Report { get; }
    }

    sealed class ReportDescriptorProvider : IReportDescriptorProvider
    {
        private readonly IDbItemBuilderFactory itemMapperBuilderFactory;

        public ReportDescriptorProvider( IDbItemBuilderFactory itemMapperBuilderFactory )
        {
            this.itemMapperBuilderFactory = itemMapperBuilderFactory;
        }

        public IEnumerable<ReportDescriptor> GetReports( string[] reportFlagNumbersToGet )
        {
            // ToList runs the query once here, so callers get a fixed list rather than a query
            // that runs again on each enumeration.
            return LoadReportsFromDb( reportFlagNumbersToGet ).Select( report => new ReportDescriptor( report ) ).ToList();
        }

        private IEnumerable<Report> LoadReportsFromDb( string[] reportFlagNumbersToGet )
        {
            // Ordering by the bool puts reports whose BuiltIn is false before those where it is
            // true, then sorts by name within each set.
            return itemMapperBuilderFactory
                                .Get<Report>()
                                .Filter( f => f.Where( r => r.FlagNumber ).In( reportFlagNumbersToGet ) )
                                .Get().OrderBy( r => r.BuiltIn ).ThenBy( r => r.Name );
        }
    }
}
