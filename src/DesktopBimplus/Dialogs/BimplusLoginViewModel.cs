/*
 * Backs the Bimplus login dialog: it prefills the user name and any stored password, and enables
 * OK only when both are filled. The constructor reads the application's user name from the
 * registry and uses it to build the key under which the Bimplus user name is stored. Setting
 * UserName looks up stored credentials for the configured server and that name, and copies the
 * password into Password when one is found. RememberPassword starts as true, and OK sets
 * DialogResult to true and closes.
 */
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Credentials;
using Frontend.Infrastructure.Registry;
using Frontend.Infrastructure.Storage;
using Frontend.WPF.ViewModels;
using Integration.Bimplus.ConfigSettings;
using Microsoft.Extensions.Options;
using Desktop.Common;

namespace Desktop.Bimplus.Dialogs
{
    /// <summary>
    /// ViewModel for the Bimplus Login dialog that ask you to enter a password and username.
    /// </summary>
    public class BimplusLoginViewModel : ViewModel
    {
        private readonly CredentialsHelper credentialsHelper;
        private readonly IOptions<BimplusConfiguration> bimplusConfig;
        private string password;
        private string userName;
        private bool rememberPassword;

        public BimplusLoginViewModel(IEncryptedCredentialStore encryptedCredentialStore, IRegistryProvider registryProvider, IOptions<BimplusConfiguration> bimplusConfig)
        {
            // Wraps the encrypted credential store that the UserName setter queries.
            this.credentialsHelper = new CredentialsHelper(encryptedCredentialStore);
            this.bimplusConfig = bimplusConfig;

            // Created before UserName is assigned below, because the UserName setter calls
            // OkCommand.RaiseCanExecuteChanged.
            this.OkCommand = new DelegateCommand(a => this.OnOk(), p => this.CanOk);
            this.RememberPassword = true;

            var reg = registryProvider.ReadString(Registry.Key.Username);

            // The Bimplus user name is stored under a key derived from the application user read
            // just above.
            this.UserName = registryProvider.ReadString(BimplusKeys.BimplusUsername(reg));
        }

        public string BimplusServerName => bimplusConfig.Value.Server;

        public string UserName
        {
            get => this.userName;
            set
            {
                this.userName = value;

                // Runs on every assignment, looking up credentials for the configured server and
                // the new name.
                var cred = this.credentialsHelper.RetrieveCredentials(this.BimplusServerName, userName);
                // Without stored credentials Password keeps its previous value.
                if(cred != null)
                {
                    this.Password = cred.GetUnprotectedPassword();
                }

                this.Notify();
                this.OkCommand.RaiseCanExecuteChanged();
            }
        }

        public string Password
        {
            get => this.password;
            set
            {
                this.password = value;
                this.Notify();
                this.OkCommand.RaiseCanExecuteChanged();
            }
        }

        public bool RememberPassword
        {
            get => this.rememberPassword;
            set
            {
                this.rememberPassword = value;
                this.Notify();
            }
        }

        public DelegateCommand OkCommand  { get; set; }

        /// <summary>
        /// Whitespace-only values count as empty, so a name of "  " keeps OK disabled.
        /// </summary>
        private bool CanOk => !string.IsNullOrWhiteSpace(UserName) && !string.IsNullOrWhiteSpace(Password);

        private void OnOk()
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
