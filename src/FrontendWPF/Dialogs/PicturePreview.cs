using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Frontend.WPF.Dialogs
{
    /// <summary>
    /// A dialog showing one picture at full size, scaled down to fit the window.
    /// </summary>
    public class PicturePreview : DialogWindow
    {
        public PicturePreview(ImageSource image)
        {
            Width = 800;
            Height = 600;
            Content = new Image { Source = image, Stretch = Stretch.Uniform, StretchDirection = StretchDirection.DownOnly };
        }
    }
}
