using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Domain;
using Frontend.Controls.WPF.ContextMenu;
using Frontend.Infrastructure.DI;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Graph.ViewModel;

namespace Torvoza.Galtenix.Graph.View
{
    /// <summary>
    /// The graphical planner's main view: the planner over a model diagram of the current project,
    /// read-only for users without room write rights. It shows the tree of the drawn room levels and
    /// rooms (left), the room properties panel (right) and the diagram control, whose behaviour draws
    /// rooms (the control is a stand-in that draws nothing, see stubs/MindFusion.Diagramming.Wpf).
    /// </summary>
    public class FunctionPlannerControl : UserControl
    {
        public FunctionPlannerControl()
        {
            var project = (Project)ProjectBase.CurrentInstance;
            var viewModel = new MainViewModel(new Model.Diagram(project), new MindFusion.Diagramming.Wpf.Diagram(),
                !Container.Instance.Get<IUserPermission>().RoomRights.HasWritePermission());
            DataContext = viewModel;

            var tree = new TreeView { MinWidth = 180 };
            tree.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(MainViewModel.TreeItems)));
            var label = new FrameworkElementFactory(typeof(TextBlock));
            label.SetBinding(TextBlock.TextProperty, new Binding(nameof(TreeViewItemViewModel.Label)));
            tree.ItemTemplate = new HierarchicalDataTemplate { ItemsSource = new Binding(nameof(TreeViewItemViewModel.Children)), VisualTree = label };
            tree.SelectedItemChanged += (s, e) => viewModel.RoomProperties.CurrentObject = e.NewValue;

            var content = new DockPanel();
            DockPanel.SetDock(tree, Dock.Left);
            content.Children.Add(tree);
            var properties = PropertiesPanel();
            DockPanel.SetDock(properties, Dock.Right);
            content.Children.Add(properties);
            var diagram = new ContentControl();
            diagram.SetBinding(ContentProperty, new Binding(nameof(MainViewModel.DiagramControl)));
            content.Children.Add(diagram);
            Content = content;
        }

        /// <summary>The room properties panel: name, description, the SQM lock and the room's requirements with their menu.</summary>
        private static FrameworkElement PropertiesPanel()
        {
            var panel = new StackPanel { MinWidth = 200, Margin = new Thickness(4) };
            panel.SetBinding(DataContextProperty, new Binding(nameof(MainViewModel.RoomProperties)));
            panel.Children.Add(EditableList(nameof(RoomPropertiesViewModel.RoomNames), nameof(RoomPropertiesViewModel.RoomName), nameof(RoomPropertiesViewModel.IsRoomNamesEditable)));
            panel.Children.Add(EditableList(nameof(RoomPropertiesViewModel.RoomDescriptions), nameof(RoomPropertiesViewModel.RoomDescription), nameof(RoomPropertiesViewModel.IsRoomDescriptionsEditable)));
            var lockSqm = new CheckBox { Content = Languages.Language.GetLang("LANG_PROG_SQM") };
            lockSqm.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding(nameof(RoomPropertiesViewModel.LockProgrammedSqm)));
            panel.Children.Add(lockSqm);

            var requirements = new ListBox { DisplayMemberPath = nameof(RequirementListItemViewModel.OtherMemberLabel), MinHeight = 120 };
            requirements.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(RoomPropertiesViewModel.RequirementListItems)));
            requirements.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding(nameof(RoomPropertiesViewModel.SelectedRequirementListItem)) { Mode = BindingMode.TwoWay });
            var menu = new System.Windows.Controls.ContextMenu { DisplayMemberPath = nameof(ContextMenuItemViewModel.Header) };
            menu.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(RoomPropertiesViewModel.RequirementContextMenuItems)));
            var command = new Style(typeof(MenuItem));
            command.Setters.Add(new Setter(MenuItem.CommandProperty, new Binding(nameof(ContextMenuItemViewModel.Command))));
            menu.ItemContainerStyle = command;
            requirements.ContextMenu = menu;
            panel.Children.Add(requirements);
            return panel;
        }

        private static ComboBox EditableList(string items, string text, string editable)
        {
            var box = new ComboBox { IsEditable = true, Margin = new Thickness(0, 0, 0, 4) };
            box.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(items));
            box.SetBinding(ComboBox.TextProperty, new Binding(text) { UpdateSourceTrigger = UpdateSourceTrigger.LostFocus });
            box.SetBinding(IsEnabledProperty, new Binding(editable));
            return box;
        }
    }
}
