/*
 * A grid that recalculates its column widths on every measure pass. Columns that have visible
 * children share the space equally, and empty columns shrink to their content.
 */
namespace Desktop.Common.DynGui
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public class FlagColumnGrid : System.Windows.Controls.Grid
    {
        protected override Size MeasureOverride(Size constraint)
        {
            var children = this.InternalChildren.OfType<UIElement>().ToList();
            // Example: with 4 columns each used column gets 25*, so the used columns split the
            // width evenly.
            var width = 100 / (double)this.ColumnDefinitions.Count;
            for (var i = 0; i < this.ColumnDefinitions.Count; i++)
            {
                // Only Collapsed children are ignored; children that are merely Hidden still keep
                // their column sized.
                var hasVisibleChildrenInColumn = children
                    .Where(child => GetColumn(child) == i && !(child.Visibility == Visibility.Collapsed))
                    .Select(child => children)
                    .Any();

                this.ColumnDefinitions[i].Width = hasVisibleChildrenInColumn ? new GridLength(width, GridUnitType.Star) : GridLength.Auto;
            }

            return base.MeasureOverride(constraint);
        }
    }
}
