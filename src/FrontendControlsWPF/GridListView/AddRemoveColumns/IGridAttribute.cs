/*
 * Combines attribute and label contracts with a column data format and an adjustable width.
 */
using Frontend.Controls.WPF.AttributePicker;

namespace Frontend.Controls.WPF.GridListView.AddRemoveColumns
{
    public interface IGridAttribute : IAttribute, ILabeledItem
    {
        ListViewColumnDataFormat DataFormat { get; }

        int Width { get; set; }
    }
}
