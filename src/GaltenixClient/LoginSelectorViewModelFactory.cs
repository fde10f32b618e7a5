using Frontend.Infrastructure.Data;
using Frontend.WPF.Dialogs;
using Frontend.WPF.Services;
using Torvoza.Galtenix.Services;
using Torvoza.Galtenix.View;
using Torvoza.Galtenix.ViewModel;

namespace Galtenix.Client
{
    public sealed class LoginSelectorViewModelFactory
    {
        private const string ApplicationName = "galteNix";

        private readonly IProjectLoginService projectLoginService;
        private readonly IMessageBoxService messageBoxService;
        private readonly ILoginExceptionHandler loginExceptionHandler;

        public LoginSelectorViewModelFactory(IProjectLoginService projectLoginService, IMessageBoxService messageBoxService, ILoginExceptionHandler loginExceptionHandler)
        {
            this.projectLoginService = projectLoginService;
            this.messageBoxService = messageBoxService;
            this.loginExceptionHandler = loginExceptionHandler;
        }

        public LoginSelectorViewModel Create(LoginSelectorConfiguration configuration)
        {
            return new LoginSelectorViewModel(
                configuration,
                () => new LoginViewModel(ApplicationName, projectLoginService, messageBoxService, loginExceptionHandler),
                loginViewModel => DialogHelper.ShowDialog(new LoginWindow(), loginViewModel, true));
        }
    }
}
