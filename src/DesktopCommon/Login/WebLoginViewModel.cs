using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.ViewModel;
using Infrastructure;

namespace Desktop.Common.Login
{
    /// <summary>
    /// The web login: the user picks a sign-in server and signs in in the system browser
    /// (LoginService); on success the result carries the login data and the server's SQL proxy,
    /// and the dialog closes. Cancel closes it without a result.
    /// </summary>
    public class WebLoginViewModel : ViewModelBase, IWebLoginViewModel
    {
        private readonly LoginService loginService;
        private WebLoginServer selectedServer;
        private string errorMessage;
        private bool isLoggingIn;
        private CancellationTokenSource loginCancellation;

        public WebLoginViewModel(IEnumerable<WebLoginServer> servers, LoginService loginService)
        {
            this.loginService = loginService;
            Servers = servers.ToList();
            selectedServer = Servers.FirstOrDefault();
            LoginCommand = new AsyncDelegateCommand(LoginAsync);
            CancelCommand = new DelegateCommand(_ => Cancel());
        }

        public IEnumerable<WebLoginServer> Servers { get; }

        public WebLoginServer SelectedServer
        {
            get => selectedServer;
            set => SetProperty(ref selectedServer, value);
        }

        public LoginVmResult Result { get; private set; }

        /// <summary>Why the last sign-in failed; null while none failed.</summary>
        public string ErrorMessage
        {
            get => errorMessage;
            private set => SetProperty(ref errorMessage, value);
        }

        public bool IsLoggingIn
        {
            get => isLoggingIn;
            private set => SetProperty(ref isLoggingIn, value);
        }

        public AsyncDelegateCommand LoginCommand { get; }

        public DelegateCommand CancelCommand { get; }

        private async Task LoginAsync(CancellationToken cancellationToken)
        {
            var server = SelectedServer;
            if (server == null || IsLoggingIn)
                return;

            ErrorMessage = null;
            IsLoggingIn = true;
            loginCancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            try
            {
                var language = Languages.Language.CultureProvider.GetCulture().TwoLetterISOLanguageName;
                var result = await loginService.LoginAsync(server.OidcServerUrl, language, GaltenixInfo.GetVersion(), loginCancellation.Token);
                if (!result.IsSuccess)
                {
                    ErrorMessage = result.ErrorMessage;
                    return;
                }

                Result = new LoginVmResult { LoginData = result.LoginData, SqlProxyUrl = server.SqlProxyUrl };
                DialogResult = true;
                Close();
            }
            catch (TaskCanceledException)
            {
            }
            finally
            {
                IsLoggingIn = false;
                loginCancellation.Dispose();
                loginCancellation = null;
            }
        }

        /// <summary>Stops waiting for the browser's sign-in and closes without a result.</summary>
        private void Cancel()
        {
            loginCancellation?.Cancel();
            Close();
        }
    }
}
