/*
 * Describes the sidebar entry for the function program module. It is expanded, sits at order 80,
 * opens with Ctrl+9 and shows FunctionProgramView. Its visibility is computed each time the
 * property is read.
 */
using System;
using System.Windows.Input;
using Desktop.Common.MainViews;
using Desktop.Common.Perspective;
using Domain;
using Galtenix.Client.MainViews.Configuration;
using Frontend.Infrastructure.Preferences;
using Localization = Languages.Language;

namespace Galtenix.Client.MainViews.FunctionProgram;

internal class FunctionProgramConfiguration(
    IUserPermission userPermission,
    IUserPreferenceService userPreferences)
    : ICustomViewConfiguration
{
    public ModuleType ModuleType => ModuleType.FunctionProgram;
    public string Title => Localization.GetLang("LANG_FUNCTION_PROGRAM");

    /// <summary>
    /// Both conditions must hold. For example, a user with read rights on rooms and the preference
    /// "hide-function-program" set to true does not see the view. If the preference is absent it
    /// counts as false, so the view shows.
    /// </summary>
    public bool AvailableToCurrentUser =>
        userPermission.RoomRights.HasReadPermission() &&
        !userPreferences.GetPreference("hide-function-program", false);

    public bool HasSidebarButton => true;
    public int DesiredOrder => 80;
    public SidebarState SidebarState => SidebarState.Expanded;
    public string IconResourceName => "FunctionProgramIcon";
    public SidebarOverlapBehavior OverlapBehavior => SidebarOverlapBehavior.OnNonPinned;
    /// <summary>
    /// D9 is the 9 key on the top row, not the numeric keypad. Combined with Control below, this
    /// gives Ctrl+9.
    /// </summary>
    public Key KeybindingKey => Key.D9;
    public ModifierKeys KeybindingModifierKeys => ModifierKeys.Control;

    public Type ViewType => typeof(Galtenix.Client.Shell.FunctionProgram.FunctionProgramView);
}
