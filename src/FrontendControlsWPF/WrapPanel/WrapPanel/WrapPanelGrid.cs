using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Frontend.Controls.WPF.WrapPanel.WrapPanel
{
    /// <summary>
    /// A grid that sits beside others of its kind in a wrapping panel. Its shared-size columns keep
    /// one width with the columns of the same SharedSizeGroup in the sibling grids: the panel that
    /// holds the grid becomes the shared-size scope.
    /// </summary>
    public class WrapPanelGrid : Grid
    {
        public Collection<ColumnDefinition> SharedSizeColumnDefinitions { get; } = new Collection<ColumnDefinition>();

        /// <summary>
        /// The columns are registered after the grid joins its panel, so the scope is set when the
        /// grid is first measured.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            if (SharedSizeColumnDefinitions.Count > 0 && VisualParent is UIElement parent && !GetIsSharedSizeScope(parent))
            {
                SetIsSharedSizeScope(parent, true);
            }
            return base.MeasureOverride(constraint);
        }
    }
}
