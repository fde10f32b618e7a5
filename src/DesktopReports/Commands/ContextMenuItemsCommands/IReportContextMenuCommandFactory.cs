namespace Desktop.Reports.Commands.ContextMenuItemsCommands
{
    /// <summary>
    /// Makes the commands of the report tree's context menu. Bound in ReportsNinjectConfiguration;
    /// no caller in this version asks it for a command yet, so it holds no members.
    /// </summary>
    public interface IReportContextMenuCommandFactory
    {
    }
}
