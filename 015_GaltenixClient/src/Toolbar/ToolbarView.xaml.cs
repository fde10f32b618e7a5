using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Frontend.WPF.View;

namespace Galtenix.Client.Toolbar
{
    // ReSharper disable once RedundantExtendsListEntry The region <see cref="IView.DataContext"/> needs it.
    partial class ToolbarView : IView
    {
        public ToolbarView()
        {
            InitializeComponent();
        }

        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is DependencyObject dependencyObject) || VisualTreeHelper.GetChildrenCount(dependencyObject) <= 0)
            {
                return;
            }

            // The ribbon's first visual child is expected to be its outer grid; anything else is
            // left alone.
            var gridOuter = VisualTreeHelper.GetChild(dependencyObject, 0) as Grid;

            if (gridOuter != null)
            {
                // Collapsing row 0 hides the ribbon's top row.
                gridOuter.RowDefinitions[0].Height = new GridLength(0);
            }
        }
    }
}
