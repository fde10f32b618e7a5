using Desktop.Common.Toolbar.Controls;

namespace Desktop.Common.Reports
{
    /// <summary>
    /// The report drop-down of the systems' ribbon: one entry per report the user may run.
    /// </summary>
    public interface ISystemReportMenuItemsProvider : IMenuItemProvider
    {
    }
}
