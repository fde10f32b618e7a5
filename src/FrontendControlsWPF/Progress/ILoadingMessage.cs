using System;
using System.Windows.Media;

namespace Frontend.Controls.WPF.Progress
{
    /// <summary>A loading message shown over a view; disposing it removes it.</summary>
    public interface ILoadingMessage : IDisposable
    {
        void SetText(string text);

        /// <summary>How much the cover hides the view: 0 not at all, 1 fully.</summary>
        void SetOverlayOpacity(double opacity);

        void SetTextBackground(Brush background);
    }
}
