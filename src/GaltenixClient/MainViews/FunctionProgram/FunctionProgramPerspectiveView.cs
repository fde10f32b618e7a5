/*
 * Provides the perspective module for the function program. Only the icon name and the key come
 * from the configuration. Everything else is fixed: there is no toolbar, no focus rules and no
 * main button, and the overlap behaviour is None.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Desktop.Common.Focus;
using Desktop.Common.MainViews;
using Desktop.Common.Notification;
using Desktop.Common.Panes;
using Desktop.Common.Perspective;
using Desktop.Common.Perspective.Infrastructure;
using Desktop.Common.Toolbar;

namespace Galtenix.Client.MainViews.FunctionProgram;

internal class FunctionProgramPerspectiveView(FunctionProgramConfiguration configuration) : IPerspectiveModule
{
    public ModuleType ModuleType => ModuleType.FunctionProgram;
    public List<Layout>? LayoutChoices { get; set; }
    public IToolbarConfiguration? ToolbarConfiguration { get; } = null;
    public IFocusRules? FocusRules { get; } = null;
    public Layout? CurrentLayout { get; set; }

    /// <summary>
    /// This handler is created once per instance with a null argument.
    /// </summary>
    public IViewsHandler Views { get; } = new ViewsHandler(null);

    /// <summary>
    /// The null-forgiving initializer leaves Title as null even though its type is non-nullable.
    /// ViewConfigurationType below works the same way.
    /// </summary>
    public string Title { get; } = null!;
    public string IconResourceName => configuration.IconResourceName;
    public bool IsSelected { get; set; }
    public bool HasMainButton { get; } = false;
    /// <summary>
    /// MainButtonDesiredOrder and SidebarState are never assigned, so they hold their default
    /// values: 0 and the first enum value.
    /// </summary>
    public int MainButtonDesiredOrder { get; }
    public SidebarState SidebarState { get; }
    public SidebarOverlapBehavior OverlapBehavior { get; } = SidebarOverlapBehavior.None;
    public Type ViewConfigurationType { get; } = null!;

    public Key KeybindingKey => configuration.KeybindingKey;
    /// <summary>
    /// The modifiers are None here while the configuration uses Control, so this module exposes the
    /// key alone.
    /// </summary>
    public ModifierKeys KeybindingModifiers { get; } = ModifierKeys.None;
}
