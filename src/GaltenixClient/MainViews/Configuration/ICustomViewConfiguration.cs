using System;
using Desktop.Common.MainViews;

namespace Galtenix.Client.MainViews.Configuration
{
    /// <summary>
    /// A main view that is one view of its own rather than a perspective of panes: the view
    /// registration makes a custom module of it.
    /// </summary>
    public interface ICustomViewConfiguration : IViewConfiguration
    {
        /// <summary>
        /// The type of the view the main window shows for this main view.
        /// </summary>
        Type ViewType { get; }
    }
}
