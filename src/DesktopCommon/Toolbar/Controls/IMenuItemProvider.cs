using System.Collections.Generic;

namespace Desktop.Common.Toolbar.Controls
{
    /// <summary>
    /// A ribbon drop-down as the toolbar reads it: whether it can show, whether it is enabled, and
    /// its entries.
    /// </summary>
    public interface IMenuItemProvider
    {
        bool CanBeVisible { get; }

        bool IsEnabled { get; }

        IList<object> MenuItems { get; }
    }
}
