using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Desktop.Common;
using Desktop.Common.Lists;
using Desktop.Common.MainViews;
using Desktop.Common.Panes;
using Frontend.Infrastructure.Commands;
using Galtenix.Client.MainViews.ViewTypes;
using Galtenix.Client.Toolbar;

namespace Galtenix.Client
{
    /// <summary>
    /// The client's main window: the ribbon toolbar on top, the sidebar with one button per main
    /// view that has one (in their desired order, each also on its key), and the chosen main view:
    /// a custom view, or the panes of a perspective's layout in plain regions (the main lists, the
    /// pane below them, the right-hand tabs), with the perspective's ribbon.
    /// </summary>
    public sealed class ClientMainWindow : Window
    {
        private readonly IModuleManager moduleManager;
        private readonly Func<Type, UIElement> createView;
        private readonly Dictionary<IModule, UIElement> views = new Dictionary<IModule, UIElement>();
        private readonly Dictionary<IModule, ToggleButton> buttons = new Dictionary<IModule, ToggleButton>();
        private readonly ToolbarView toolbar;

        public ClientMainWindow(string title, IModuleManager moduleManager, Func<Type, UIElement> createView)
        {
            this.moduleManager = moduleManager;
            this.createView = createView;
            Title = title;
            WindowState = WindowState.Maximized;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            toolbar = new ToolbarView();
            DockPanel.SetDock(toolbar, Dock.Top);
            var sidebar = new StackPanel();
            DockPanel.SetDock(sidebar, Dock.Left);
            MainViews = new ContentControl();
            var layout = new DockPanel();
            layout.Children.Add(toolbar);
            layout.Children.Add(sidebar);
            layout.Children.Add(MainViews);
            Content = layout;

            foreach (var (module, configuration) in SidebarModules())
            {
                var select = new DelegateCommand(() => moduleManager.ChangeModule(module));
                var button = new ToggleButton { Content = configuration.Title, ToolTip = configuration.Title, Command = select };
                buttons.Add(module, button);
                sidebar.Children.Add(button);
                if (configuration.KeybindingKey != Key.None)
                {
                    InputBindings.Add(new KeyBinding(select, configuration.KeybindingKey, configuration.KeybindingModifierKeys));
                }
            }

            moduleManager.ModuleChanged += ShowModule;
            // The first main view opens once the window has its handle (the Midafen view asks the
            // legacy layer with it whether it may be shown); a view that refuses leaves it to the next.
            Loaded += (sender, args) => SidebarModules().Select(m => m.Module).FirstOrDefault(moduleManager.ChangeModule);
            Closed += (sender, args) => moduleManager.ModuleChanged -= ShowModule;
        }

        /// <summary>
        /// Where the main view the user has chosen is shown.
        /// </summary>
        public ContentControl MainViews { get; }

        private IEnumerable<(IModule Module, IViewConfiguration Configuration)> SidebarModules()
        {
            return moduleManager.Modules
                .Select(module => (Module: module, Configuration: ConfigurationOf(module)))
                .Where(m => m.Configuration != null && m.Configuration.HasSidebarButton)
                .OrderBy(m => m.Configuration.DesiredOrder);
        }

        private static IViewConfiguration ConfigurationOf(IModule module) => module switch
        {
            CustomModule custom => custom.Configuration,
            PerspectiveModule perspective => perspective.Configuration,
            _ => null
        };

        /// <summary>
        /// A main view is made the first time it is chosen and kept; the ribbon shows the chosen
        /// perspective's toolbar (a custom view has none).
        /// </summary>
        private void ShowModule(IModule module)
        {
            foreach (var pair in buttons)
            {
                pair.Value.IsChecked = pair.Key.IsSelected;
            }

            if (!views.TryGetValue(module, out var view))
            {
                view = module switch
                {
                    CustomModule custom => createView(custom.ViewType),
                    PerspectiveModule perspective => CreatePerspectiveView(perspective),
                    _ => null
                };
                views.Add(module, view);
            }

            MainViews.Content = view;
            toolbar.Show((module as PerspectiveModule)?.ToolbarConfiguration);
        }

        /// <summary>
        /// Shows each pane of the perspective's layout through its views handler and places its
        /// view in the region the layout names; a list pane is shown in the shared list view.
        /// Choosing a pane's tab or working in its view activates the pane (the scope's focus);
        /// the first main list starts active.
        /// </summary>
        private static UIElement CreatePerspectiveView(PerspectiveModule perspective)
        {
            var regions = new Dictionary<PaneDockPosition, TabControl>
            {
                { PaneDockPosition.Main, new TabControl() },
                { PaneDockPosition.BottomOfMainList, new TabControl() },
                { PaneDockPosition.Right, new TabControl() }
            };
            foreach (var layoutPane in perspective.CurrentLayout?.Panes ?? Array.Empty<Desktop.Common.Perspective.LayoutPane>())
            {
                if (!GuidToPaneConfigurationMap.GuidToPaneConfigurationMapping.TryGetValue(layoutPane.PaneGuid, out var configuration))
                {
                    continue;
                }

                var paneType = configuration.PaneViewModelType;
                perspective.Views.Show(paneType);
                var pane = perspective.Views.GetIfShown(paneType)?.ViewModel;
                if (pane == null)
                {
                    continue;
                }

                var view = pane.View as UIElement ?? (pane is IListPane ? new ListPaneView { DataContext = pane } : null);
                if (view != null)
                {
                    view.GotKeyboardFocus += (sender, args) => perspective.Views.Show(paneType);
                }
                var tab = new TabItem { Content = view, Tag = paneType };
                tab.SetBinding(HeaderedContentControl.HeaderProperty, new System.Windows.Data.Binding(nameof(pane.Title.Value)) { Source = pane.Title });
                regions[layoutPane.DockPosition].Items.Add(tab);
            }

            foreach (var region in regions.Values)
            {
                region.SelectedIndex = region.Items.Count > 0 ? 0 : -1;
                region.SelectionChanged += (sender, args) =>
                {
                    if (ReferenceEquals(args.OriginalSource, sender) && ((TabControl)sender).SelectedItem is TabItem { Tag: Type paneType })
                    {
                        perspective.Views.Show(paneType);
                    }
                };
            }

            if (regions[PaneDockPosition.Main].Items.Count > 0)
            {
                perspective.Views.Show((Type)((TabItem)regions[PaneDockPosition.Main].Items[0]).Tag);
            }

            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            Place(grid, regions[PaneDockPosition.Main], 0, 0, 1);
            Place(grid, new GridSplitter { Height = 4, HorizontalAlignment = HorizontalAlignment.Stretch }, 1, 0, 1);
            Place(grid, regions[PaneDockPosition.BottomOfMainList], 2, 0, 1);
            Place(grid, new GridSplitter { Width = 4, VerticalAlignment = VerticalAlignment.Stretch }, 0, 1, 3);
            Place(grid, regions[PaneDockPosition.Right], 0, 2, 3);
            return grid;
        }

        private static void Place(Grid grid, UIElement element, int row, int column, int rowSpan)
        {
            Grid.SetRow(element, row);
            Grid.SetColumn(element, column);
            Grid.SetRowSpan(element, rowSpan);
            grid.Children.Add(element);
        }
    }
}
