namespace Desktop.Reports.Commands.ContextMenuItemsCommands
{
    /// <summary>The report context menu command factory bound in ReportsNinjectConfiguration.</summary>
    public class ReportContextMenuCommandFactory : IReportContextMenuCommandFactory
    {
    }
}
