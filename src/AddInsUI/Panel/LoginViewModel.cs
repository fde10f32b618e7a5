/*
 * View model whose login command asks the injected ILoginProvider to log in.
 */
using System.Windows.Input;
using Frontend.Infrastructure.Commands;
using Frontend.Integration.Sync;
using Frontend.WPF.PropertyChanged;

namespace AddIns.UI.Panel
{
    public class LoginViewModel : PropertyChangedImpl
    {
        private readonly ILoginProvider loginProvider;

        public LoginViewModel(ILoginProvider loginProvider)
        {
            this.loginProvider = loginProvider;
        }

        /// <summary>
        /// Each read of this property builds a new DelegateCommand; the command parameter is
        /// ignored and Login always receives true.
        /// </summary>
        public ICommand LoginCommand => new DelegateCommand(OnLogin);

        private void OnLogin(object args)
        {
            loginProvider.Login(true);
        }
    }
}
