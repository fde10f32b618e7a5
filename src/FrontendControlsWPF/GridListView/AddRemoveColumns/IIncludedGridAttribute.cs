/*
 * Adds a settable width and data format to an included attribute, with property change
 * notification.
 */
using System.ComponentModel;
using Frontend.Controls.WPF.AttributePicker;

namespace Frontend.Controls.WPF.GridListView.AddRemoveColumns
{
    public interface IIncludedGridAttribute : IIncludedAttribute, INotifyPropertyChanged
    {
        int Width { get; set; }

        ListViewColumnDataFormat DataFormat { get; set; }
    }
}
