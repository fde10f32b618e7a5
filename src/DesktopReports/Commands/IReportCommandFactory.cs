namespace Desktop.Reports.Commands
{
    /// <summary>
    /// Makes the report commands. Bound in ReportsNinjectConfiguration; no caller in this version
    /// asks it for a command yet, so it holds no members.
    /// </summary>
    public interface IReportCommandFactory
    {
    }
}
