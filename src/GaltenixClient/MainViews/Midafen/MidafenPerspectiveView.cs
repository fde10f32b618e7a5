/*
 * Perspective module entry for Midafen; it takes its keybinding from MidafenConfiguration and
 * reports ModuleType.Midafen. The other get-only properties are never assigned, so they keep
 * default values: null for the strings, the type, and the toolbar and focus rules; false for
 * HasMainButton; and the zero value for the order and the two enums.
 */
using Desktop.Common.Focus;
using Desktop.Common.MainViews;
using Desktop.Common.Notification;
using Desktop.Common.Panes;
using Desktop.Common.Perspective;
using Desktop.Common.Perspective.Infrastructure;
using Desktop.Common.Toolbar;
using Domain;
using Galtenix.Client.Logging;
using Galtenix.Client.Shell.Midafen;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Galtenix.Client.MainViews.Midafen
{
    internal class MidafenPerspectiveView : IPerspectiveModule
    {
        private readonly MidafenConfiguration configuration;

        public MidafenPerspectiveView(MidafenConfiguration configuration)
        {
            this.configuration = configuration;
            // Views is the only property set here, and it is created with a null argument.
            Views = new ViewsHandler(null);
        }

        public string Title { get; }

        public string IconResourceName { get; }

        public bool IsSelected { get; set; }

        public bool HasMainButton { get; }

        public int MainButtonDesiredOrder { get; }

        public SidebarState SidebarState { get; }

        public SidebarOverlapBehavior OverlapBehavior { get; }

        public Type ViewConfigurationType { get; }

        /// <summary>
        /// Both keybinding values pass through to the configuration, which leaves them at their
        /// defaults.
        /// </summary>
        public Key KeybindingKey => configuration.KeybindingKey;

        public ModifierKeys KeybindingModifiers => configuration.KeybindingModifierKeys;

        public ModuleType ModuleType => ModuleType.Midafen;

        /// <summary>
        /// Settable and not initialised, so LayoutChoices and CurrentLayout start as null.
        /// </summary>
        public List<Layout> LayoutChoices { get; set; }

        public IToolbarConfiguration ToolbarConfiguration { get; }

        public IFocusRules FocusRules { get; }

        public Layout CurrentLayout { get; set; }

        public IViewsHandler Views { get; }
    }
}
