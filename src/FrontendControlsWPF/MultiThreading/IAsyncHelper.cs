using System;
using Frontend.WPF.View;

namespace Frontend.Controls.WPF.MultiThreading
{
    /// <summary>
    /// Runs work in the background while the view shows a busy overlay, then finishes on the UI thread.
    /// </summary>
    public interface IAsyncHelper
    {
        void Async(IView view, Action doWorkInBackground, Action doWorkOnMainDispatcher);

        void SetAdornerText(string text);
    }
}
