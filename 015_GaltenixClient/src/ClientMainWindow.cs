using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Desktop.Common.MainViews;
using Frontend.Infrastructure.Commands;
using Galtenix.Client.MainViews.ViewTypes;
using Galtenix.Client.Toolbar;

namespace Galtenix.Client
{
    /// <summary>
    /// The client's main window: the ribbon toolbar on top, the sidebar with one button per main
    /// view that has one (in their desired order, each also on its key), and the chosen main view.
    /// </summary>
    public sealed class ClientMainWindow : Window
    {
        private readonly IModuleManager moduleManager;
        private readonly Func<Type, UIElement> createView;
        private readonly Dictionary<IModule, UIElement> views = new Dictionary<IModule, UIElement>();
        private readonly Dictionary<IModule, ToggleButton> buttons = new Dictionary<IModule, ToggleButton>();

        public ClientMainWindow(string title, IModuleManager moduleManager, Func<Type, UIElement> createView)
        {
            this.moduleManager = moduleManager;
            this.createView = createView;
            Title = title;
            WindowState = WindowState.Maximized;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            var toolbar = new ToolbarView();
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
        /// A custom main view is made the first time it is chosen and kept; a perspective has no
        /// view of its own to show.
        /// </summary>
        private void ShowModule(IModule module)
        {
            foreach (var pair in buttons)
            {
                pair.Value.IsChecked = pair.Key.IsSelected;
            }

            if (!views.TryGetValue(module, out var view) && module is CustomModule custom)
            {
                view = createView(custom.ViewType);
                views.Add(module, view);
            }

            MainViews.Content = view;
        }
    }
}
