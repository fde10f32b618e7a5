using System.Collections.Generic;
using Desktop.Common.Panes;

namespace Desktop.Common.Perspective
{
    /// <summary>
    /// A pane layout a perspective can take: its panes, named by their registered GUIDs, and where
    /// each docks. One of each perspective's layouts is its default.
    /// </summary>
    public class Layout
    {
        public Layout(params LayoutPane[] panes)
        {
            Panes = panes;
        }

        public bool IsDefaultForType { get; set; }

        public IReadOnlyList<LayoutPane> Panes { get; }
    }

    /// <summary>A pane of a layout: the GUID it is registered under (GuidToPaneConfigurationMap) and where it docks.</summary>
    public sealed class LayoutPane
    {
        public LayoutPane(string paneGuid, PaneDockPosition dockPosition)
        {
            PaneGuid = paneGuid;
            DockPosition = dockPosition;
        }

        public string PaneGuid { get; }

        public PaneDockPosition DockPosition { get; }
    }
}
