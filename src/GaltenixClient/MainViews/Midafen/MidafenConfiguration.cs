/*
 * Describes the Midafen main view to the shell: its title, the permission that makes it available,
 * its sidebar button position and behaviour, and the WPF view type to create. The constructor also
 * subscribes to the module manager's ModuleChanging event. When the new module is configured by
 * this class and the Midafen window cannot be shown for the current project, the handler cancels
 * the switch.
 */
using Desktop.Common;
using Desktop.Common.MainViews;
using Desktop.Common.Notification;
using Desktop.Common.Panes;
using Desktop.Common.Perspective;
using Desktop.Common.Perspective.Infrastructure;
using Desktop.Common.Toolbar;
using Domain;
using Galtenix.Client.Shell.Midafen;
using Frontend.Infrastructure;
using Torvoza.Galtenix.Classes;
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Galtenix.Client.MainViews.Midafen
{
    class MidafenConfiguration : Configuration.ICustomViewConfiguration
    {
        private readonly IUserPermission userPermission;

        public MidafenConfiguration(IUserPermission userPermission, IModuleManager moduleManager)
        {
            this.userPermission = userPermission;

            moduleManager.ModuleChanging += OnModuleChanging;
        }
        public ModuleType ModuleType => ModuleType.Midafen;

        public string Title => Languages.Language.GetLang("LANG_MIDAFEN_SHORT");

        /// <summary>
        /// Users without the TdbRead permission do not get this view.
        /// </summary>
        public bool AvailableToCurrentUser => userPermission.Has(Permission.TdbRead);

        public bool HasSidebarButton => true;

        public int DesiredOrder => 85;

        public SidebarState SidebarState => SidebarState.Open;

        public string IconResourceName => "SystemIconBw";

        public SidebarOverlapBehavior OverlapBehavior => SidebarOverlapBehavior.NoOverlap;

        /// <summary>
        /// Never assigned, so both keybinding values keep their defaults, Key.None and
        /// ModifierKeys.None.
        /// </summary>
        public Key KeybindingKey { get; }

        public ModifierKeys KeybindingModifierKeys { get; }

        public Type ViewType => typeof(MidafenView);
        
        private void OnModuleChanging(ModuleChangingEventArgs args)
        {
            // Only changes to custom modules whose view configuration is this class are checked;
            // every other module change goes through.
            if (!(args.NewModule is ICustomModule customModule))
            {
                return;
            }

            if (customModule.ViewConfigurationType != typeof(MidafenConfiguration))
            {
                return;
            }

            // Cancels the switch when TdbViewWindow.CanShowMidafenWindow returns false for the
            // current project and the main window handle. The cast requires the current instance
            // to be a Project; anything else throws InvalidCastException.
            if (!TdbViewWindow.CanShowMidafenWindow((Project)ProjectBase.CurrentInstance, GaltenixClient.Current.MainWindowHandle))
            {
                args.Cancel = true;
            }
        }
    }
}
