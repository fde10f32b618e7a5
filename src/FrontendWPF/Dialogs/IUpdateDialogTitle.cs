using Frontend.Infrastructure.Notification;

namespace Frontend.WPF.Dialogs
{
    /// <summary>
    /// A view model whose dialog title follows the value it fires.
    /// </summary>
    public interface IUpdateDialogTitle
    {
        WeakEvent<string> UpdateDialogTitle { get; }
    }
}
