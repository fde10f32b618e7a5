namespace Desktop.Common.CommonDialogs
{
    /// <summary>
    /// The answer of a dialog that selects one item: whether the user confirmed, and the item.
    /// </summary>
    public class SelectSingleEntityResultSet<TEntity>
    {
        public SelectSingleEntityResultSet(bool userClickedOk, TEntity selectedEntity)
        {
            UserClickedOk = userClickedOk;
            SelectedEntity = selectedEntity;
        }

        public bool UserClickedOk { get; }

        public TEntity SelectedEntity { get; }
    }
}
