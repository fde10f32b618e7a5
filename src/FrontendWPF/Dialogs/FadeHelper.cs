using System;
using System.Windows;

namespace Frontend.WPF.Dialogs
{
    public static class FadeHelper
    {
        private const double FadedOpacity = 0.5;

        /// <summary>
        /// Shows a dialog while the content of its owner is faded; without an owner the dialog is
        /// shown as it is.
        /// </summary>
        public static T Show<T>(Func<T> showDialog, Window dialog, Window owner)
        {
            if (!(owner?.Content is UIElement ownerContent))
                return showDialog();

            var opacity = ownerContent.Opacity;
            ownerContent.Opacity = FadedOpacity;
            try
            {
                return showDialog();
            }
            finally
            {
                ownerContent.Opacity = opacity;
            }
        }
    }
}
