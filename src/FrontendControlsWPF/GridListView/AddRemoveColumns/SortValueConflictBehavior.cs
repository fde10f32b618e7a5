/*
 * Selects how a sort value conflict is handled: debug-throw/release-ignore, or update.
 */
namespace Frontend.Controls.WPF.GridListView.AddRemoveColumns
{
    internal enum SortValueConflictBehavior
    {
        ThrowIfDebugOrIgnoreIfRelease,
        Update
    }
}
