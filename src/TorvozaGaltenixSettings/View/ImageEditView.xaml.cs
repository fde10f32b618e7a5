using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Frontend.WPF.View;
using Microsoft.Win32;

namespace Torvoza.Galtenix.Settings.View
{
    /// <summary>
    /// One project image with its buttons (ImageEditViewModel): Edit and Download hand on the file
    /// the user picked; a click on the picture shows it at full size.
    /// </summary>
    public partial class ImageEditView : UserControl, IView
    {
        public ImageEditView()
        {
            InitializeComponent();
        }

        public event Action<string> Edit;
        public event Action<string> Download;
        public event Action Delete;
        public event Action DisplayFullPicture;

        private void OnEdit(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif;*.tif;*.tiff|*.*|*.*" };
            if (dialog.ShowDialog() == true)
                Edit?.Invoke(dialog.FileName);
        }

        private void OnDownload(object sender, RoutedEventArgs e)
        {
            var dialog = new SaveFileDialog { Filter = "PNG|*.png|*.*|*.*", DefaultExt = ".png" };
            if (dialog.ShowDialog() == true)
                Download?.Invoke(dialog.FileName);
        }

        private void OnDelete(object sender, RoutedEventArgs e) => Delete?.Invoke();

        private void OnImageClick(object sender, MouseButtonEventArgs e) => DisplayFullPicture?.Invoke();
    }
}
