using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Desktop.Common.DynGui;
using Desktop.Common.DynGui.GuiElements;
using Frontend.WPF.View;

namespace Desktop.Common.Property
{
    /// <summary>
    /// Draws a property control: a titled box per group (drawn by the DynGui group drawer), each
    /// field bound two-way to the row of its definition, and the save button.
    /// </summary>
    public class PropertyControlView : UserControl, IView
    {
        public PropertyControlView(PropertyControlViewModel viewModel)
        {
            ViewModel = viewModel;
            DataContext = viewModel;

            var groupsPanel = new StackPanel();
            Grid.SetIsSharedSizeScope(groupsPanel, true);
            var isMultiEdit = viewModel.IsMultiEdit;
            foreach (var group in viewModel.ElementsGroups ?? Enumerable.Empty<Infrastructure.DynGUI.IElementsGroup>())
            {
                var grid = new Grid();
                var groupViewModel = new GroupViewModel(group, isMultiEdit);
                groupViewModel.Draw(grid);
                var box = new GroupBox { Header = group.Label, Content = grid };
                groupViewModel.GroupContainer = box;
                groupsPanel.Children.Add(box);

                foreach (var element in groupViewModel.Elements.SelectMany(e => e.Fields).Select(f => f.DataElement).Where(e => e != null))
                    BindToRow(element);
            }

            var saveButton = new Button
            {
                Content = Languages.Language.GetLang("LANG_SAVE"),
                Command = viewModel.SaveCommand,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(4),
                MinWidth = 75,
            };
            DockPanel.SetDock(saveButton, Dock.Bottom);

            var root = new DockPanel();
            root.Children.Add(saveButton);
            root.Children.Add(new ScrollViewer { Content = groupsPanel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
            Content = root;

            viewModel.FocusRequested += OnFocusRequested;
        }

        public PropertyControlViewModel ViewModel { get; }

        object IView.DataContext { set => DataContext = value; }

        Dispatcher IView.Dispatcher => Dispatcher;

        private void BindToRow(GuiElement element)
        {
            var row = ViewModel.Properties.FirstOrDefault(p => p.Definition.Id == element.FieldDefinition?.Id);
            if (row == null)
                return;
            element.Value = row.Value;
            element.IsReadOnly = row.IsReadOnly;
            element.SetBinding(GuiElement.ValueProperty, new Binding(nameof(PropertyRow.Value)) { Source = row, Mode = BindingMode.TwoWay });
            row.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(PropertyRow.IsReadOnly))
                    element.IsReadOnly = row.IsReadOnly;
            };
        }

        private void OnFocusRequested()
        {
            Dispatcher.BeginInvoke(new System.Action(() => MoveFocus(new TraversalRequest(FocusNavigationDirection.First))), DispatcherPriority.Input);
        }
    }
}
