/*
 * Drives a modal dialog on the UI thread as a login token goes through its stages. Expired builds
 * a fresh view model from the factory and shows its dialog with a fade. Revived closes that
 * dialog. RequestingReauthentication closes it, shows an error and exits the application. The last
 * view model created is kept in a field so the later calls can close it, and they leave it alone
 * if Expired never ran.
 */
using System;
using Frontend.Infrastructure;
using Frontend.WPF.Services;
using Frontend.Infrastructure.Oidc.ModernLogin;
using Frontend.Infrastructure.Threads;
using Frontend.WPF.Dialogs;
using Languages;

namespace Desktop.Common.Authentication
{
	internal class TokenEvents : IModernTokenExpireEvents
	{
		public TokenEvents(IApplicationExitProcedure applicationExitProcedure, IMessageBoxService messageBoxService,
			IUiThread uiThread, Func<TokenRevivingViewModel> viewModelFactory)
		{
			this.applicationExitProcedure = applicationExitProcedure;
			this.messageBoxService = messageBoxService;
			this.uiThread = uiThread;
			this.viewModelFactory = viewModelFactory;
		}

		public void Expired()
		{
			uiThread.Invoke(() =>
			{
				viewModel = viewModelFactory();
				var view = viewModel.View;
				FadeHelper.Show(() => view.ShowDialog(), view, view.Owner);
			});
		}

		public void Revived()
		{
			uiThread.Invoke(() => viewModel?.Hide());
		}

		public void RequestingReauthentication()
		{
			uiThread.Invoke(() =>
			{
				// Exit sits in the finally block so the application still closes if hiding the
				// dialog or showing the error throws.
				try
				{
					viewModel?.Hide();
					messageBoxService.Error(Language.GetLang(nameof(LNG.LANG_YOUR_SESSION_HAS_EXPIRED_SO_THE_APPLICATION_WILL_CLOSE)));
				}
				finally
				{
					applicationExitProcedure.ExitApplication("Modern token expired and could not be revived.");
				}
			});
		}

		private readonly IApplicationExitProcedure applicationExitProcedure;
		private readonly IMessageBoxService messageBoxService;
		private readonly IUiThread uiThread;
		private readonly Func<TokenRevivingViewModel> viewModelFactory;

		private TokenRevivingViewModel viewModel;
	}
}
