/*
 * Selects whether a non-unique item throws an error or is ignored.
 */
namespace Frontend.Controls.WPF.GridListView.AddRemoveColumns
{
    internal enum NotUniqueHandling
    {
        Throw,
        Ignore
    }
}
