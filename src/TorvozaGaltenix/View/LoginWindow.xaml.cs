/*
 * Code-behind for the login window. On construction it sets the logo and shows a
 * build-configuration label, which is hidden for publish builds. It restores the window size from
 * the registry when the window is initialized and saves it when the window closes, then runs the
 * view model's teardown. It also warns about Caps Lock while the password is typed and pushes each
 * password change into the view model, because the password box cannot be bound.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Frontend.WPF.Icons;
using Frontend.WPF.Windows;
using Infrastructure;
using Languages;
using Microsoft.Win32;
using Torvoza.Galtenix.ViewModel;

namespace Torvoza.Galtenix.View;

/// <summary>
/// Interaction logic for LoginWindow.xaml
/// </summary>
public partial class LoginWindow : Window
{
    public LoginWindow() {
        InitializeComponent();

        image.Source = new IconHelper().GetIcon("LoginLogo");

        BuildConfigNames buildConfiguration = GaltenixInfo.BuildConfig();
        // Hidden rather than collapsed, so the label keeps its space in the layout even for
        // publish builds.
        TbPublish.Visibility = buildConfiguration == BuildConfigNames.PUBLISH
            ? Visibility.Hidden
            : Visibility.Visible;
        TbPublish.Text = buildConfiguration.ToString().ToUpperInvariant();
    }

    protected override void OnSourceInitialized(EventArgs e) {
        base.OnSourceInitialized(e);

        // Done here rather than in the constructor because the native window handle exists by this
        // point.
        RegistrySizePersister.SetSize(this);
    }

    protected override void OnClosing(CancelEventArgs e) {
        base.OnClosing(e);

        // The size is saved before the view model tears down, and teardown only runs when the
        // DataContext is a LoginViewModel that has a TearDown action.
        RegistrySizePersister.SaveSize(this);
        (DataContext as LoginViewModel)?.TearDown?.Invoke();
    }

    private void PasswordBox_KeyDown(object sender, KeyEventArgs e) {
        // Caps Lock state is read from the Toggled bit of the key state, not from whether the key
        // is held down.
        bool capslockIsOn = (Keyboard.GetKeyStates(Key.Capital) & KeyStates.Toggled) > 0;

        if (capslockIsOn)
        {
            // The tooltip is created once on first need and reused afterwards; later key presses
            // only open or close it.
            if (passwordTB.ToolTip == null)
            {
                var capslockWarningToolTip = new ToolTip
                {
                    Content = Languages.Language.GetLang("LANG_WARNING_CAPSLOCK"),
                    Placement = PlacementMode.Bottom,
                    PlacementTarget = passwordTB,
                    Background = Brushes.LightYellow
                };
                passwordTB.ToolTip = capslockWarningToolTip;
            }

            ((ToolTip)passwordTB.ToolTip).IsOpen = true;
        }
        else
        {
            // With Caps Lock off, a tooltip that was never created needs nothing, so only an
            // existing one is closed.
            if (passwordTB.ToolTip != null)
            {
                ((ToolTip)passwordTB.ToolTip).IsOpen = false;
            }
        }
    }

    /// <summary>
    /// Selects the whole content when a text or password box gains focus, so typing replaces the
    /// old value.
    /// </summary>
    private void TB_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
        if (sender is TextBox box) {
            box.SelectAll();
            return;
        }

        if (sender is PasswordBox passwordBox)
            passwordBox.SelectAll();
    }

    /// <summary>
    /// A PasswordBox has no bindable password: the typed one is handed to the view model.
    /// </summary>
    private void PasswordTB_OnPasswordChanged(object sender, RoutedEventArgs e) {
        if (DataContext is LoginViewModel viewModel && sender is PasswordBox passwordBox)
            viewModel.Password = passwordBox.Password;
    }

    /// <summary>
    /// Runs on both show and hide, so the password box takes focus whenever its visibility changes.
    /// </summary>
    private void PasswordTB_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
        if (sender is PasswordBox passwordBox)
            passwordBox.Focus();
    }
}
