/*
 * Code-behind for a window whose tree view gets a selected-item behavior attached in code once the
 * tree view has loaded. The behavior's SelectedItem is bound two-way to a SelectedLevel path.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Frontend.WPF.Behaviors;
using Microsoft.Xaml.Behaviors;

namespace Torvoza.Galtenix.View
{
    public partial class LinkRoomWindow : Window
    {
        public LinkRoomWindow()
        {
            InitializeComponent();
        }
        
        private void TreeViewLoaded(object sender, RoutedEventArgs e)
        {
            var behavior = new BindableSelectedItemBehaviour();

            Interaction.GetBehaviors((TreeView)sender).Add(behavior);

            var bn = new Binding("SelectedLevel")
            {
                Mode = BindingMode.TwoWay
            };

            // UpdateTarget copies the current SelectedLevel value into the behavior's SelectedItem
            // at once.
            BindingOperations.SetBinding(behavior, BindableSelectedItemBehaviour.SelectedItemProperty, bn).UpdateTarget();
        } 
    }
}
