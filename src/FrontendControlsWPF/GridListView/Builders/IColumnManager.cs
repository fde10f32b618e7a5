namespace Frontend.Controls.WPF.GridListView.Builders
{
    /// <summary>
    /// The columns of one grid list, with the layout the user chose: which are shown, their order
    /// and widths, kept under the list's key.
    /// </summary>
    public interface IColumnManager
    {
        GridListViewColumnDefinitionCollection ColumnCollection { get; }

        /// <summary>
        /// Stores the shown columns, their order and widths for the next time the list opens.
        /// </summary>
        void Save();
    }
}
