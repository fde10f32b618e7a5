namespace Frontend.Controls.WPF
{
    /// <summary>
    /// Shows an error to the user: a message alone, or a title, a message and an optional detail.
    /// </summary>
    public interface IErrorPresenter
    {
        void PresentError(string message);

        void PresentError(string title, string message, string detail = null);
    }
}
