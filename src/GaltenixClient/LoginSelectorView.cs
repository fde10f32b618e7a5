using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Galtenix.Client
{
    /// <summary>
    /// The login selector's window: one button for each login method the selector offers. It
    /// closes when a login has chosen a project, or when the user closes it.
    /// </summary>
    public sealed class LoginSelectorView : Window
    {
        public LoginSelectorView(LoginSelectorViewModel viewModel)
        {
            DataContext = viewModel;
            viewModel.RequestCloseAction = Close;
            Title = "galteNix";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            var buttons = new StackPanel { Margin = new Thickness(20) };
            buttons.Children.Add(CreateButton(Languages.Language.GetLang("LANG_LOGIN"), nameof(LoginSelectorViewModel.LegacyLoginCommand), nameof(LoginSelectorViewModel.IsLegacyLoginEnabled)));
            buttons.Children.Add(CreateButton(Languages.Language.GetLang("LANG_OPEN_OIDC_LOGIN"), nameof(LoginSelectorViewModel.ModernLoginCommand), nameof(LoginSelectorViewModel.IsModernLoginEnabled)));
            Content = buttons;
        }

        private static Button CreateButton(string text, string commandPath, string isEnabledPath)
        {
            var button = new Button { Content = text, MinWidth = 240, Margin = new Thickness(0, 4, 0, 4), Padding = new Thickness(8, 4, 8, 4) };
            button.SetBinding(Button.CommandProperty, new Binding(commandPath));
            button.SetBinding(VisibilityProperty, new Binding(isEnabledPath) { Converter = new BooleanToVisibilityConverter() });
            return button;
        }
    }
}
