namespace Frontend.Controls.WPF.GridListView
{
    /// <summary>
    /// Stores and loads a grid list's column state (IVulcanGridListViewColumnDefinitionsManager's
    /// persister); no caller uses a member of it.
    /// </summary>
    public interface IColumnPersisterManager
    {
    }
}
