namespace Desktop.Common.SearchLegacy
{
    /// <summary>What the selection dialog's window tells its view model.</summary>
    public interface ISearchDialogViewModel
    {
        /// <summary>An item of the list was double-clicked: confirms it when it may be confirmed.</summary>
        void OnDoubleClick();
    }
}
