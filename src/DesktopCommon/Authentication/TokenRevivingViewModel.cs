/*
 * Backs the token-reviving dialog, which the constructor creates with the application's main
 * window as owner. The exit command lets the user quit while the session is being revived. Hide
 * lets callers such as TokenEvents close the dialog from outside.
 */
using Frontend.Infrastructure;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.Services;
using Frontend.WPF.ViewModels;
using Languages;
using System.Windows;
using System.Windows.Input;

namespace Desktop.Common.Authentication
{
	public class TokenRevivingViewModel : ViewModel<TokenRevivingDialog>
	{
		public TokenRevivingViewModel(IApplicationExitProcedure applicationExitProcedure, IMessageBoxService messageBoxService) : base(new TokenRevivingDialog(GaltenixClient.Current.MainWindow))
		{
			this.applicationExitProcedure = applicationExitProcedure;
			this.messageBoxService = messageBoxService;
			ExitCommand = new DelegateCommand(Exit);
		}

		public ICommand ExitCommand { get; }

		internal void Hide()
		{
			View.Close();
		}

		private void Exit()
		{
			var result = messageBoxService.YesNo(Language.GetLang(nameof(LNG.LANG_ARE_YOU_SURE_YOU_WANT_TO_CLOSE_GALTENIX)), Language.GetLang(nameof(LNG.LANG_ARE_YOU_SURE)));
			// Only an explicit No cancels; any other result goes on to exit.
			if (result == MessageBoxResult.No)
			{
				return;
			}
			// Exit is requested first, then the dialog is closed.
			applicationExitProcedure.ExitApplication("The session was expired and the application was requested to be closed.");
			View.Close();
		}

		private readonly IApplicationExitProcedure applicationExitProcedure;
		private readonly IMessageBoxService messageBoxService;
	}
}
