using System;

namespace Desktop.Common.MainViews
{
    /// <summary>A main view the module manager holds and switches to.</summary>
    public interface IModule
    {
        string Title { get; }

        bool IsSelected { get; set; }

        /// <summary>The type of the configuration the module was made from.</summary>
        Type ViewConfigurationType { get; }
    }

    /// <summary>A main view that shows a view of its own instead of panes.</summary>
    public interface ICustomModule : IModule
    {
    }
}
