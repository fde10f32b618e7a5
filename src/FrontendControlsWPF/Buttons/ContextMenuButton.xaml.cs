/*
 * Button that opens its own context menu, anchored to the button, on a left mouse press rather
 * than only on right click.
 */
using System.Windows;
using System.Windows.Input;

namespace Frontend.Controls.WPF.Buttons;

/// <summary>
/// Interaction logic for ContextMenuButton.xaml
/// </summary>
public partial class ContextMenuButton : System.Windows.Controls.Button
{
    public ContextMenuButton()
    {
        PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
        
        InitializeComponent();
    }

    private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (ContextMenu == null)
        {
            return;
        }

        // Anchors the menu to this button before opening it.
        ContextMenu.PlacementTarget = this;
        ContextMenu.IsOpen = true;
    }
}
