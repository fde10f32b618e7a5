/*
 * Describes main views for the shell. One concrete configuration defines the graphical function
 * planner view. An abstract base serves perspective configurations: it fixes sidebar, overlap and
 * modifier-key settings and leaves title, icon, key, availability, sidebar button and order to
 * subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Desktop.Common.Focus;
using Desktop.Common.MainViews;
using Desktop.Common.Perspective;
using Desktop.Common.Perspective.Infrastructure;
using Desktop.Common.Toolbar;
using Frontend.Infrastructure.Preferences;
using Languages;
using Domain;
using Torvoza.Galtenix.Graph.View;

namespace Galtenix.Client.MainViews.Configuration
{
    internal class GraphicalPlannerViewConfiguration : ICustomViewConfiguration
    {
        private readonly IUserPreferenceService userPreferences;
        private readonly IUserPermission userPermission;
        
        public GraphicalPlannerViewConfiguration(IUserPreferenceService userPreferences, IUserPermission userPermission)
        {   
            this.userPreferences = userPreferences;
            this.userPermission = userPermission;
        }

        public int DesiredOrder => 96;
        public SidebarState SidebarState => SidebarState.Overlay;
        public ModuleType ModuleType => ModuleType.GraphicalFunctionPlanner;
        public string Title => Language.GetLang("LANG_DRAWING_MODULE");
        /// <summary>
        /// Available only when the "enable-graphical-function-planner" preference is on (false when
        /// unset) and the user has read rights on rooms; configurations reporting false are dropped
        /// at registration.
        /// </summary>
        public bool AvailableToCurrentUser => userPreferences.GetPreference("enable-graphical-function-planner", false) && userPermission.RoomRights.HasReadPermission(); 
        public bool HasSidebarButton => true;
        public string IconResourceName => "GraphicalFunctionProgramIcon";
        public Type ViewType => typeof(FunctionPlannerControl);
        public SidebarOverlapBehavior OverlapBehavior => SidebarOverlapBehavior.ShrinkContents;
        public Key KeybindingKey => Key.D1;
        /// <summary>
        /// Together with the key above, the view opens with Ctrl+Alt+1.
        /// </summary>
        public ModifierKeys KeybindingModifierKeys => ModifierKeys.Control | ModifierKeys.Alt;
    }

    internal abstract class PerspectiveConfigurationBase : IPerspectiveViewConfiguration
    {
        private readonly Func<IToolbarConfiguration> createToolbarConfiguration;

        protected PerspectiveConfigurationBase(Func<IEnumerable<Layout>> layouts, ModuleType perspectiveType,
            Func<IToolbarConfiguration> createToolbarConfiguration, IFocusRules focusRules)
        {
            // The layouts factory is called only here, and its sequence is stored as returned, so
            // each enumeration of Layouts walks that sequence again.
            Layouts = layouts();
            // First throws when no layout is marked default for its type, so such a perspective
            // cannot be constructed.
            DefaultLayout = Layouts.First(l => l.IsDefaultForType);
            ModuleType = perspectiveType;
            FocusRules = focusRules;
            this.createToolbarConfiguration = createToolbarConfiguration;
        }

        public IEnumerable<Layout> Layouts { get; }
        public Layout DefaultLayout { get; }
        public ModuleType ModuleType { get; }
        public SidebarOverlapBehavior OverlapBehavior => SidebarOverlapBehavior.ShrinkContents;
        public ModifierKeys KeybindingModifierKeys => ModifierKeys.Control;
        public SidebarState SidebarState => SidebarState.Overlay;

        /// <summary>
        /// The factory runs on every read, so each access yields a new toolbar configuration rather
        /// than a cached one.
        /// </summary>
        public IToolbarConfiguration ToolbarConfiguration => createToolbarConfiguration();

        public abstract string Title { get; }
        public abstract string IconResourceName { get; }
        public abstract Key KeybindingKey { get; }
        public abstract bool AvailableToCurrentUser { get; }
        public abstract bool HasSidebarButton { get; }
        public abstract int DesiredOrder { get; } 

        public IFocusRules FocusRules { get; }
    }
}
