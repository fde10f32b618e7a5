using System;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.ViewModel;
using Torvoza.Galtenix.ViewModel;

namespace Galtenix.Client
{
    /// <summary>
    /// The client's login: the user picks the legacy login (user name, password, server and
    /// database in the login window) or the web sign-in; both run through the one login view model
    /// of 037, whose chosen project ends the selection.
    /// </summary>
    public sealed class LoginSelectorViewModel : ViewModelBase
    {
        private readonly LoginSelectorConfiguration configuration;
        private readonly Action<LoginViewModel> showLegacyLogin;

        public LoginSelectorViewModel(LoginSelectorConfiguration configuration, Func<LoginViewModel> createLoginViewModel, Action<LoginViewModel> showLegacyLogin)
        {
            this.configuration = configuration;
            this.showLegacyLogin = showLegacyLogin;
            LegacyLoginViewModel = new Lazy<LoginViewModel>(createLoginViewModel);
            LegacyLoginCommand = new DelegateCommand(LoginLegacy, () => IsLegacyLoginEnabled);
            ModernLoginCommand = new DelegateCommand(LoginModern, () => IsModernLoginEnabled);
            SelectedLoginMethod = IsLegacyLoginEnabled ? LoginMethod.Legacy : LoginMethod.Modern;
        }

        public Lazy<LoginViewModel> LegacyLoginViewModel { get; }

        public bool IsLegacyLoginEnabled => configuration.DisabledLoginMethod != LoginMethod.Legacy;

        public bool IsModernLoginEnabled => configuration.DisabledLoginMethod != LoginMethod.Modern;

        public LoginMethod SelectedLoginMethod { get; private set; }

        public DelegateCommand LegacyLoginCommand { get; }

        public DelegateCommand ModernLoginCommand { get; }

        public bool WasLoginSuccessful => LoginResult != null;

        public LoginSelectorResult LoginResult { get; private set; }

        private void LoginLegacy()
        {
            SelectedLoginMethod = LoginMethod.Legacy;
            var loginViewModel = LegacyLoginViewModel.Value;
            showLegacyLogin(loginViewModel);
            TakeResult(loginViewModel);
        }

        private void LoginModern()
        {
            SelectedLoginMethod = LoginMethod.Modern;
            var loginViewModel = LegacyLoginViewModel.Value;
            loginViewModel.LoginUsingOidcCommand.Execute(null);
            TakeResult(loginViewModel);
        }

        private void TakeResult(LoginViewModel loginViewModel)
        {
            var project = loginViewModel.GetSelectedProject();
            if (project == null)
            {
                return;
            }

            LoginResult = new LoginSelectorResult(project, loginViewModel.AppData, loginViewModel.User);
            Close();
        }
    }
}
