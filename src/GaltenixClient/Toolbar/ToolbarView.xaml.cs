using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Desktop.Common.MainViews;
using Desktop.Common.Toolbar;
using Desktop.Common.Toolbar.Controls;
using Frontend.WPF.View;
using Frontend.WPF.Visibility;

namespace Galtenix.Client.Toolbar
{
    // ReSharper disable once RedundantExtendsListEntry The region <see cref="IView.DataContext"/> needs it.
    partial class ToolbarView : IView
    {
        public ToolbarView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the ribbon with the tabs, groups and items of the toolbar configuration; without
        /// one (a custom main view) the ribbon is empty.
        /// </summary>
        public void Show(IToolbarConfiguration configuration)
        {
            Ribbon.Items.Clear();
            foreach (var tab in configuration?.Tabs ?? Array.Empty<ToolbarTab>())
            {
                var ribbonTab = new RibbonTab { Header = tab.Title };
                foreach (var group in tab.Groups)
                {
                    var ribbonGroup = new RibbonGroup { Header = group.Title };
                    foreach (var item in group.Items)
                    {
                        ribbonGroup.Items.Add(CreateControl(item));
                    }
                    ribbonTab.Items.Add(ribbonGroup);
                }
                Ribbon.Items.Add(ribbonTab);
            }
        }

        /// <summary>
        /// A button (a toggle button for a two-state command) or a menu button whose entries the
        /// provider gives when it opens; shown while the item's rules and rights allow it.
        /// </summary>
        private static Control CreateControl(ToolbarItem item)
        {
            Control control;
            if (item.MenuItemProvider != null)
            {
                var menu = new RibbonMenuButton { Label = item.Title };
                menu.DropDownOpened += (sender, args) =>
                {
                    menu.Items.Clear();
                    foreach (var entry in item.MenuItemProvider.MenuItems)
                    {
                        menu.Items.Add(CreateMenuItem(entry));
                    }
                };
                control = menu;
            }
            else if (item.IsToggle)
            {
                var toggle = new RibbonToggleButton { Label = item.Title, Command = item.Command };
                toggle.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(ITwoStateCommand.IsPressed)) { Source = item.Command, Mode = BindingMode.OneWay });
                BindLabel(toggle, RibbonToggleButton.LabelProperty, item);
                control = toggle;
            }
            else
            {
                var button = new RibbonButton { Label = item.Title, Command = item.Command };
                BindLabel(button, RibbonButton.LabelProperty, item);
                control = button;
            }

            control.ToolTip = item.Button?.ToolTip ?? item.Title;
            // The rules hold their handlers weakly: the control keeps them.
            var handlers = new List<Action<ObjectVisibility>>();
            control.Tag = handlers;
            void UpdateVisibility()
            {
                control.Visibility = item.IsVisible ? Visibility.Visible : Visibility.Collapsed;
                if (item.MenuItemProvider != null)
                {
                    control.IsEnabled = item.MenuItemProvider.IsEnabled;
                }
            }
            foreach (var rule in item.VisibilityRules)
            {
                Action<ObjectVisibility> handler = visibility => control.Dispatcher.BeginInvoke((Action)UpdateVisibility);
                handlers.Add(handler);
                rule.VisibilityRuleChanged += handler;
            }
            UpdateVisibility();
            return control;
        }

        private static void BindLabel(Control control, DependencyProperty labelProperty, ToolbarItem item)
        {
            if (item.Button != null)
            {
                control.SetBinding(labelProperty, new Binding(nameof(ToolbarButtonViewModel.Title)) { Source = item.Button, Mode = BindingMode.OneWay });
            }
        }

        /// <summary>A menu entry: a toolbar button, or an item with a header and a command (a separator when it says so, checkable when it carries IsChecked).</summary>
        private static Control CreateMenuItem(object entry)
        {
            if (entry is ToolbarButtonViewModel button)
            {
                return new RibbonMenuItem { Header = button.Title, Command = button.Command, ToolTip = button.ToolTip };
            }

            var type = entry.GetType();
            T Read<T>(string name, T fallback) => type.GetProperty(name)?.GetValue(entry) is T value ? value : fallback;
            if (Read("IsSeparator", false))
            {
                return new RibbonSeparator();
            }

            var menuItem = new RibbonMenuItem
            {
                Header = Read("Header", entry.ToString()),
                Command = Read<ICommand>("Command", null),
                IsEnabled = Read("Enabled", true)
            };
            // An entry that carries IsChecked is checkable: a click toggles it on the entry before its command runs.
            if (type.GetProperty("IsChecked") != null)
            {
                menuItem.IsCheckable = true;
                menuItem.SetBinding(MenuItem.IsCheckedProperty, new Binding("IsChecked") { Source = entry, Mode = BindingMode.TwoWay });
            }
            return menuItem;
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
