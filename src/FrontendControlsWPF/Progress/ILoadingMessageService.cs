using Frontend.WPF.View;

namespace Frontend.Controls.WPF.Progress
{
    /// <summary>Shows a loading message over a view while it loads.</summary>
    public interface ILoadingMessageService
    {
        /// <summary>Covers the view with the message until the message is disposed.</summary>
        ILoadingMessage Show(IView parent);
    }
}
