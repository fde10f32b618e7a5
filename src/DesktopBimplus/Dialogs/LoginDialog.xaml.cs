/*
 * Drives a login form for the Bimplus server: the code-behind only handles focus, select-all and a
 * Caps Lock warning, while LoginViewModel holds the user name, password and remember flag. On
 * construction the view model reads the last user name from the registry, then a Bimplus-specific
 * user name keyed by it. Assigning UserName looks up saved credentials for the configured server
 * and fills Password when they are complete. OkCommand is enabled only while both fields are
 * non-blank, and its state is re-checked on each change to either field.
 */
#region

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Credentials;
using Frontend.Infrastructure.Registry;
using Frontend.WPF.ViewModel;
using Infrastructure.Helpers;
using Integration.Bimplus.ConfigSettings;
using Microsoft.Extensions.Options;

#endregion

namespace Desktop.Bimplus.Dialogs {
	/// <summary>
	/// Interaction logic for LoginDialog.xaml
	/// </summary>
	public partial class LoginDialog : UserControl {
		public LoginDialog() {
			InitializeComponent();
		}

		private void PasswordBox_KeyDown(object sender, KeyEventArgs e) {
			// The Toggled bit means Caps Lock is switched on, not that the key is held down; the
			// tooltip is created once and afterwards only opened or closed.
			if ((Keyboard.GetKeyStates(Key.CapsLock) & KeyStates.Toggled) != 0) {
				if (passwordTB.ToolTip == null) {
					var tooltip = new ToolTip {
						Content = Languages.Language.GetLang("LANG_WARNING_CAPSLOCK"),
						Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom,
						PlacementTarget = passwordTB,
						Background = Brushes.LightYellow
					};
					passwordTB.ToolTip = tooltip;
				}

				((ToolTip)passwordTB.ToolTip).IsOpen = true;
			} else
				if (passwordTB.ToolTip != null)
					((ToolTip)passwordTB.ToolTip).IsOpen = false;
		}

		private void TB_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
			if (sender is TextBox tb)
				tb.SelectAll();
			else if (sender is PasswordBox pb)
				pb.SelectAll();
		}

		private void PasswordTB_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
			if (sender is PasswordBox pb)
				pb.Focus();
		}
	}

	public class LoginViewModel : ViewModelBase {
		private readonly ICredentialsHelper credentialsHelper;
		private readonly IOptions<BimplusConfiguration> bimplusConfig;
		private string password;

		public LoginViewModel(ICredentialsHelper credentialsHelper, IRegistryProvider registryProvider, IOptions<BimplusConfiguration> bimplusConfig) {
			this.credentialsHelper = credentialsHelper;
			this.bimplusConfig = bimplusConfig;
			// Created before UserName is assigned below, because the UserName setter calls
			// OkCommand.RaiseCanExecuteChanged and would fail on a null command.
			OkCommand              = new DelegateCommand(_ => OnOk(), _ => CanOk);
			RememberPassword       = true;
			var lastUsername = registryProvider.ReadString(Registry.Key.Username);
			UserName = registryProvider.ReadString(BimplusKeys.BimplusUsername(lastUsername));
		}

		public string BimplusServerName => bimplusConfig.Value.Server;
		private string userName;

		public string UserName {
			get => userName;
			set {
				userName = value;

				// The saved password is copied in only when the stored credentials are complete;
				// otherwise the previous Password value stays.
				var cred = credentialsHelper.RetrieveCredentials(BimplusServerName, userName);
				if (cred.CompleteCredentials())
					Password = PasswordHelper.ConvertToUnsecureString(cred.Password);
				Notify(nameof(UserName));
				OkCommand.RaiseCanExecuteChanged();
			}
		}

		public string Password {
			get => password;
			set {
				password = value;
				Notify(nameof(Password));
				OkCommand.RaiseCanExecuteChanged();
			}
		}

		private bool rememberPassword;

		public bool RememberPassword {
			get => rememberPassword;
			set {
				rememberPassword = value;
				Notify(nameof(RememberPassword));
			}
		}

		public DelegateCommand OkCommand { get; set; }

		private bool CanOk => !string.IsNullOrWhiteSpace(UserName) && !string.IsNullOrWhiteSpace(Password);

		private void OnOk() {
			DialogResult = true;
			Close();
		}
	}
}
