namespace Desktop.Reports.Commands
{
    /// <summary>The report command factory bound in ReportsNinjectConfiguration.</summary>
    public class ReportCommandFactory : IReportCommandFactory
    {
    }
}
