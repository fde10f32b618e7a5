using System.Collections.Generic;
using Desktop.Common.Focus;
using Desktop.Common.Perspective;
using Desktop.Common.Toolbar;

namespace Desktop.Common.MainViews
{
    /// <summary>A main view made of panes: its layouts (one the default), toolbar and focus rules.</summary>
    public interface IPerspectiveViewConfiguration : IViewConfiguration
    {
        IEnumerable<Layout> Layouts { get; }

        Layout DefaultLayout { get; }

        IToolbarConfiguration ToolbarConfiguration { get; }

        IFocusRules FocusRules { get; }
    }
}
