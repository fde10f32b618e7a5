/*
 * Hosts the WPF client's startup and shutdown. OnStartAsync runs a fixed sequence: error handlers,
 * JIT profiling, URI activation, login, language and managers, warmups, event listeners, module
 * registration, add-on installers and the main window. It then starts a named-pipe IPC server on a
 * background task, checks for updates, waits for warmups and module initialization under a busy
 * blocker, and finally publishes any activation URI. URI activation can end the process early by
 * handing the URI to an instance that is already running, and a failed login shuts the application
 * down. OnExitAsync cancels the pipe task and unsubscribes the listeners. ClientLoginProvider
 * shows the login dialog, initializes bug reporting and analytics, and forces a weak legacy
 * password to be changed.
 */
using System;
using System.ComponentModel.Composition.Primitives;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Desktop.Common;
using Desktop.Common.GaltenixLog.LogHandling;
using Desktop.Common.Login;
using Desktop.Common.ModuleRegistration;
using Desktop.Common.Uri;
using Desktop.Common.Warmups;
using Desktop.Ipc;
using Domain;
using Galtenix.Client.Configuration;
using Galtenix.Client.Globalization;
using Galtenix.Client.GlobalEvents;
using Galtenix.Client.Ipc;
using Galtenix.Client.MainViews;
using Galtenix.Client.Modules;
using Galtenix.Client.Warmup;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Analytics;
using Frontend.Infrastructure.BugReporting;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Events;
using Frontend.Infrastructure.Helpers;
using Frontend.Infrastructure.Login;
using Frontend.WPF.Services;
using static Frontend.Infrastructure.Notification.Messenger;
using Frontend.Infrastructure.Preferences;
using Frontend.Infrastructure.Progress;
using Frontend.Infrastructure.Updates;
using Frontend.Resources.WPF.ResourceDictionaryVault;
using Frontend.WPF;
using Frontend.WPF.Dialogs;
using Infrastructure;
using Infrastructure.Extensions;
using Infrastructure.Framework.Execution;
using Infrastructure.TypeDiscovery;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Tasks;
using Languages;
using Microsoft.Win32;
using Torvoza.Galtenix.Classes;
using Telerik.Windows.Controls;
using H.Pipes;
using H.Formatters;
using System.IO.Pipes;
using DesktopBackend.ClientModels;

namespace Galtenix.Client
{
	public sealed class ClientApplication : WpfApplication
	{
		private readonly Infrastructure.Framework.Execution.IContainerGet container;
		private readonly System.Windows.Application application;
		private Desktop.Common.Uri.ActivationUri activationUri;
		private AppControllerEventListener appControllerEventListener;
		private GlobalEventListener globalEventListener;
		private DialogEventListener dialogEventListener;
		private ErrorHandling.BindingErrorListener bindingErrorListener;
		/// <summary>
		/// Set first in OnExitAsync, this flag turns any later SetShutdownMode call into a no-op,
		/// so startup steps still running cannot change the shutdown mode during exit.
		/// </summary>
		private bool isShuttingDown;
		/// <summary>
		/// The task runs the pipe server. Its token source cancels it, and both are used together
		/// by CloseExternalCommunicationAsync.
		/// </summary>
		private Task serviceTask;
		private CancellationTokenSource serviceTaskCancellationTokenSource;
		/// <summary>
		/// This is the Win32 pipe-busy code, compared against the low 16 bits of an HResult.
		/// </summary>
		private const int ErrorPipeBusy = 231; //0xE7

		public ClientApplication(System.Windows.Application application, Infrastructure.Framework.Execution.IContainerGet container)
			: base(container)
		{
			application.ThrowIfNull(nameof(application));
			container.ThrowIfNull(nameof(container));

			this.application = application;
			this.container = container;
		}

		public override string Name => "galteNix";

		public override string Version => GaltenixInfo.GetVersion();

		public override Window MainWindow => application.MainWindow;

		public override IntPtr MainWindowHandle => new WindowInteropHelper(MainWindow).Handle;

		public override Dispatcher Dispatcher => application.Dispatcher;

		public override bool IsPlugin => false;

		public override ApplicationType ApplicationType => ApplicationType.Client;

		public override CultureInfo SpellCheckingCulture => Thread.CurrentThread.CurrentUICulture;

		public override void Fail(string message, Exception exception = null)
		{
			GaltenixLogger.LogCritical<ClientApplication>(message);

			// FailFast ends the process at once without running finally blocks or finalizers, so
			// the critical log entry is written first.
			Environment.FailFast(message, exception);
		}

		protected async override Task OnStartAsync(CancellationToken cancellationToken)
		{
			await base.OnStartAsync(cancellationToken);

			// Error handlers are attached before any other startup step, so failures in those
			// steps reach the client's handler.
			SubscribeToUnhandledErrors();

			var warmupDirectory = GaltenixInfo.GetTempDataPath();
			// The multicore JIT profile is kept in the temp data path, so later starts can compile
			// methods ahead of use.
			ProfileOptimization.SetProfileRoot(warmupDirectory);
			ProfileOptimization.StartProfile(GaltenixInfo.ApplicationBuildName() + ".Profile");

			// Preparations
			UriRegistration.RegisterApplication();
			// This call may exit the process when a running instance accepts the URI, so it comes
			// before any window is created.
			await CheckUriActivationAsync();
			// Explicit shutdown stops WPF from ending the app when the login dialog or preload
			// window, the only windows so far, are closed.
			SetShutdownMode(ShutdownMode.OnExplicitShutdown);
			Windows11ThemeSizeHelper.Helper.IsInCompactMode = true;

			// Get presentations loaded
			var preloadOperation = Dispatcher.BeginInvoke(new System.Action(ShowPreloadWindow), DispatcherPriority.ApplicationIdle);

			// Prepare everything to use services
			RegisterItemPropertyMappers();
			RegisterResourceDictionaries();

			// Non blocking warm ups
			await container.Get<IWarmUpService<ClientBeforeLoginWarmUp>>().WarmUpAsync(cancellationToken);

			// Login
			var loginProvider = container.Get<ILoginProvider>();
			var isLoggedIn = await loginProvider.NotifyAndLoginAsync(cancellationToken);
			// Shutdown is called here because, with no main window yet, no window-close event
			// would end the app.
			if (!isLoggedIn)
			{
				// exit immediately without main window close event, since user did not even log in
				application.Shutdown();
				return;
			}

			await preloadOperation;

			// Language
			container.Get<LanguageInitializer>().Initialize();

			container.Get<LegacyManagerInitializer>().InitializeManagers();
			container.Get<AppData>().InitActions();

			// We want to run the start up warm ups in parallel to the module initialization
			// in order to speed things up
			var warmupTask = container.Get<IWarmUpService<ClientWarmUp>>().WarmUpAsync(cancellationToken);

			appControllerEventListener = container.Get<AppControllerEventListener>();
			appControllerEventListener.Subscribe();

			globalEventListener = container.Get<GlobalEventListener>();
			globalEventListener.Subscribe();

			// Subscribes to the dialog requests as it is made; the field keeps it (and so its handlers) alive.
			dialogEventListener = container.Get<DialogEventListener>();

			// View-model and guid mappings are registered before the modules that may use them.
			BootStrapper.AfterLogin(container);
			container.Get<MainViews.ModuleRegistration>().RegisterModules();

			// The add-on installers run before the main window exists, so their dialogs are shown
			// without it.
			RunAddonInstallers();

			var mainWindowFactory = container.Get<ClientMainWindowFactory>();
			application.MainWindow = mainWindowFactory.Create();

			// Only once MainWindow is set does closing it shut the application down.
			SetShutdownMode(ShutdownMode.OnMainWindowClose);

			var moduleInitializationTask = container.Get<ModuleInitializer>().InitializeAsync(cancellationToken);

			// The pipe server starts before the window is shown; it needs the logged-in project
			// for its endpoint name.
			OpenExternalCommunication();

			MainWindow.Show();

			container.Get<IAppUpdater>().CheckAndDownloadUpdates();

			// Only block GUI if warmups have not completed yet; completed ones are awaited too, so
			// that a fault of theirs is not lost.
			using (!warmupTask.IsCompleted || !moduleInitializationTask.IsCompleted ? container.Get<BusyBlocker>().Block() : null)
			{
				// Wait for all warmups and wait modules being initialized
				await Task.WhenAll(moduleInitializationTask, warmupTask);
			}

			// activationUri was always assigned in CheckUriActivationAsync, so it is not null
			// here.
			if (activationUri.IsValid)
			{
				await GlobalMessenger.PublishAsync(new UriActivationEvent { Uri = activationUri.Path }, cancellationToken);
			}
		}

		protected async override Task OnExitAsync(CancellationToken cancellationToken)
		{
			isShuttingDown = true;
			// The pipe server is stopped before the base exit runs, and the listeners are
			// unsubscribed last.
			await CloseExternalCommunicationAsync();
			await base.OnExitAsync(cancellationToken);

			appControllerEventListener?.Unsubscribe();
			globalEventListener?.Unsubscribe();
			bindingErrorListener?.Dispose();
		}

		/// <summary>
		/// Errors no code catches (on the dispatcher, in the app domain, in unobserved tasks) and
		/// bindings that failed with an exception go to the client's error handler.
		/// </summary>
		private void SubscribeToUnhandledErrors()
		{
			var unhandledExceptionEventHandler = container.Get<UnhandledExceptionEventHandler>();
			application.DispatcherUnhandledException += unhandledExceptionEventHandler.HandleDispatcherException;
			AppDomain.CurrentDomain.UnhandledException += unhandledExceptionEventHandler.HandleCurrentDomainException;
			TaskScheduler.UnobservedTaskException += unhandledExceptionEventHandler.HandleUnobservedTaskSchedulerException;

			// The binding listener is kept in a field so that OnExitAsync can dispose it.
			bindingErrorListener = new ErrorHandling.BindingErrorListener();
			bindingErrorListener.ErrorCaught += unhandledExceptionEventHandler.HandleCustomError;
		}

		protected override ILocalizationProvider GetLocalization()
		{
			return SingletonLocalizationProviderFactory.CreateCurrentUIThreadProvider();
		}

		[System.Diagnostics.Conditional("DEBUG")]
		private static void AttachDebugLogging()
		{
			GaltenixLogger.WriteToLog += (log) =>
			{
				LogQueue.Add(log);
			};
		}

		private void SetShutdownMode(ShutdownMode shutdownMode)
		{
			if (this.isShuttingDown)
			{
				return;
			}

			application.ShutdownMode = shutdownMode;
		}

		private void ShowPreloadWindow()
		{
			try
			{
				var preload = new PreloadUi
				{
					ShowActivated = false,
					ShowInTaskbar = false
				};

				// The window closes itself as soon as it has loaded. It is not activated and has
				// no taskbar entry, so the user does not see it take focus.
				preload.Loaded += (s, a) =>
				{
					preload.Close();
				};

				preload.Show();
			}
			catch (Exception)
			{
				// Just ignore these exceptions, no big deal
			}
		}

		private void RegisterResourceDictionaries()
		{
			// Dictionaries from every registered provider are flattened into one list, then merged
			// into the shared resource manager in a single call.
			var allResourceDictionaries = container.Get<IInstancesOf<IHaveResourceDictionariesToRegister>>()
				.SelectMany(register => register.GetDictionaries())
				.ToList();

			Frontend.Resources.WPF.ResourceManager.Current.Resources.MergedDictionaries.AddRangeUnique(allResourceDictionaries);
		}

		private void RegisterItemPropertyMappers()
		{
			var receivers = container.Get<IInstancesOf<INeedToRegisterItemPropertyMappers>>().ToList();
			var mapperContainer = container.Get<IItemPropertyMapperFactory>();

			// Every receiver is handed the same factory instance taken from the container.
			foreach (var receiver in receivers)
			{
				receiver.RegisterWithItemPropertyMapperFactory(mapperContainer);
			}
		}

		private void RunAddonInstallers()
		{
			// On a 32-bit operating system neither installer runs.
			if (!Environment.Is64BitOperatingSystem)
			{
				return;
			}

			// Both installers share one try block, so an exception from the first one also skips
			// the second. Startup then continues after the error message.
			try
			{
				var service = container.Get<ArchicadPluginService>();
				service.Install();

				var revitPluginService = container.Get<RevitPluginService>();
				revitPluginService.Install();
			}
			catch (Exception ex)
			{
				var messageBox = container.Get<IMessageBoxService>();
				var exceptionInformation = new ExceptionInformation { Exception = ex, AllowContinuation = true };
				// The report is sent without waiting for it, and the message box is shown straight
				// away.
				ExceptionReporter.ReportAsync(exceptionInformation, CancellationToken.None).Ignore();
				messageBox.Error(Language.GetLang(nameof(LangKeys.LANG_ADDON_INSTALLATION_ERROR_HEADER)), Language.GetLang(nameof(LangKeys.LANG_ADDON_INSTALLATION_GENERAL_ERROR)));
			}
		}

		private async Task CheckUriActivationAsync()
		{
			// activationUri is assigned before any return, so later steps can read IsValid without
			// a null check.
			activationUri = container.Get<ActivationUriParser>().GetActivationUri();
			if (!activationUri.IsValid)
			{
				return;
			}

			// With -ignore-other-apps, no hand-off is tried; the URI's host and database are
			// simply written for this instance.
			if (CommandLine.CommandLineHasParameter("-ignore-other-apps"))
			{
				LaunchAgainstSpecifiedHostAndDb();
				return;
			}

			var result = await UriApplicationLauncher.TryActivateRunningApplicationAsync(activationUri, CancellationToken.None);
			// If the running instance took the URI, or rejected it as invalid, this process exits
			// with code 0. Any other result means no instance handled it, so this one continues
			// with the URI's host and database.
			if (result.IsSuccessful || result.ApplicationReportedInvalidUri)
			{
				Environment.Exit(0);
			}
			else
			{
				LaunchAgainstSpecifiedHostAndDb();
			}
		}

		private void LaunchAgainstSpecifiedHostAndDb()
		{
			// The URI's database and host are written to the registry keys before login runs.
			Frontend.Infrastructure.Registry.Registry.WriteString(Frontend.Infrastructure.Registry.Registry.Key.Database, activationUri.Db);
			Frontend.Infrastructure.Registry.Registry.WriteString(Frontend.Infrastructure.Registry.Registry.Key.ServerName, activationUri.Host);
		}

		private void OpenExternalCommunication()
		{
			// A non-null task means the server was already started, so at most one pipe server
			// exists per run.
			if (serviceTask != null)
			{
				return;
			}

			var project = this.container.Get<IProject>();

			// The endpoint name is built from the project's server, database and id.
			var path = IpcBaseUri.CreateDesktopEndpointName(project.ServerName, project.DatabaseName, project.Id);
			serviceTaskCancellationTokenSource = new CancellationTokenSource();
			var token = serviceTaskCancellationTokenSource.Token;

			// The server runs on the thread pool so that its retries and endless wait stay off the
			// UI thread.
			serviceTask = Task.Run(() => StartIpcServiceAsync(path, token), token);
		}

		private async Task StartIpcServiceAsync(string path, CancellationToken cancellationToken)
		{
			var instance = IpcServiceProvider.GetInstance();

			var server = new PipeServer<string>(path, new MessagePackFormatter());
			var galtenixService = new GaltenixService(instance, container.Get<IErrorHandler>());
			galtenixService.Initialize(server);
			// The loop retries while the pipe is busy, waiting 5 seconds between attempts. Any
			// other IOException leaves the loop and faults serviceTask.
			while (true)
			{
				try
				{
					await server.StartAsync(cancellationToken);
					break;
				}
				catch (IOException ex) when ((ex.HResult & 0xFFFF) == ErrorPipeBusy)
				{
					await Task.Delay(5000, cancellationToken);
				}
			}

			// After a successful start, the method waits until the token is cancelled.
			// Cancellation throws a TaskCanceledException, which the close method catches.
			await Task.Delay(Timeout.InfiniteTimeSpan, cancellationToken).ConfigureAwait(false);
		}

		private async Task CloseExternalCommunicationAsync()
		{
			if (serviceTask != null && serviceTaskCancellationTokenSource != null)
			{
				// Cancel is called only while the task has not finished. A finished task is still
				// awaited below.
				if (serviceTask.Status == TaskStatus.Running
					|| serviceTask.Status == TaskStatus.WaitingForActivation
					|| serviceTask.Status == TaskStatus.Created
					|| serviceTask.Status == TaskStatus.WaitingToRun)
				{
					serviceTaskCancellationTokenSource.Cancel();
				}
				try
				{
					// Only cancellation is caught here. Any other fault of the pipe task
					// propagates out of OnExitAsync.
					await serviceTask;
				}
				catch (OperationCanceledException)
				{
					// The pipe task ends by this cancellation; the exit goes on.
				}
				// Clearing the task lets OpenExternalCommunication start a new server if it is
				// called again.
				serviceTask = null;
			}
		}
	}

	/// <summary>
	/// The login provider used at client startup. It shows the login selector modally, sets the
	/// current project, and starts bug reporting and analytics. A legacy login with a weak password
	/// is turned into a password change followed by a logout.
	/// </summary>
	internal sealed class ClientLoginProvider : LoginProvider
	{
		private readonly IProjectLogoutService projectLogoutService;
		private readonly IDialogService dialogService;
		private readonly IMessageBoxService messageBoxService;
		private readonly LoginSelectorViewModelFactory loginSelectorViewModelFactory;
		private readonly Func<ILoginLogger> loginLoggerFactory;
		private readonly Lazy<IBugReportInitializer> bugReportInitializer;
		private readonly Func<PasswordCheck> passwordCheckFactory;
		private readonly Func<AccountService> accountServiceFactory;
		private readonly IAnalyticsTracking analyticsTracking;
		private readonly ActivityExporter activityExporter;
		private readonly ActivationUri activationUri;

		public ClientLoginProvider(
			ISafeExecutor safeExecutor,
			ILoginStatus loginStatus,
			IProjectLogoutService projectLogoutService,
			IDialogService dialogService,
			IMessageBoxService messageBoxService,
			LoginSelectorViewModelFactory loginSelectorViewModelFactory,
			ActivationUriParser activationUriParser,
			Func<ILoginLogger> loginLoggerFactory,
			Lazy<IBugReportInitializer> bugReportInitializer,
			Func<PasswordCheck> passwordCheckFactory,
			Func<AccountService> accountServiceFactory,
			IAnalyticsTracking analyticsTracking,
			ActivityExporter activityExporter
		) : base(safeExecutor, loginStatus)
		{
			this.projectLogoutService = projectLogoutService;
			this.dialogService = dialogService;
			this.messageBoxService = messageBoxService;
			this.loginSelectorViewModelFactory = loginSelectorViewModelFactory;
			this.loginLoggerFactory = loginLoggerFactory;
			this.bugReportInitializer = bugReportInitializer;
			this.passwordCheckFactory = passwordCheckFactory;
			this.accountServiceFactory = accountServiceFactory;
			this.analyticsTracking = analyticsTracking;
			this.activityExporter = activityExporter;
			// The activation URI is parsed once, here, and only its UseModernLogin flag is used
			// later.
			this.activationUri = activationUriParser.GetActivationUri();
		}

		public override async Task LogOutOnlyAsync(CancellationToken cancellationToken)
		{
			await projectLogoutService.LogOutAsync(cancellationToken);

			// Bug reporting is terminated only if it was created, so logging out never creates it
			// just to stop it.
			if (bugReportInitializer.IsValueCreated)
			{
				bugReportInitializer.Value.Terminate();
			}
		}

		public override async Task<bool> LoginOnlyAsync(CancellationToken cancellationToken)
		{
			// Any current session is logged out before a new login is shown.
			await base.NotifyAndLogoutAsync(cancellationToken);

			var loginProviderConfiguration = new LoginSelectorConfiguration();
			if (activationUri.UseModernLogin)
			{
				loginProviderConfiguration.DisabledLoginMethod = LoginMethod.Legacy;
			}

			var loginProvider = loginSelectorViewModelFactory.Create(loginProviderConfiguration);
			var loginView = new LoginSelectorView(loginProvider);
			// ShowModal returns only after the login dialog has closed, so its result is read
			// below.
			dialogService.ShowModal(loginView);

			if (!loginProvider.WasLoginSuccessful || loginProvider.LoginResult == null)
			{
				return false;
			}

			// The project is set, and bug reporting and analytics are initialized, before the
			// password check. A login that is then refused still leaves them initialized.
			ProjectBase.CurrentInstance = loginProvider.LoginResult.Project;

			this.bugReportInitializer.Value.Initialize();
			this.analyticsTracking.Initialize();

			Analytics.InitializeAnalytics("galtenix_client", "start_galtenix_client", this.activityExporter);

			var isValid = await ValidateLoginAsync(loginProvider, cancellationToken);
			if (!isValid)
			{
				return false;
			}

			await loginLoggerFactory().LogProjectLoginAsync(ProjectBase.CurrentInstance, cancellationToken);

			return true;
		}

		private async Task<bool> ValidateLoginAsync(LoginSelectorViewModel viewModel, CancellationToken cancellationToken)
		{
			// A modern login is always accepted; only a legacy login has its password strength
			// checked.
			if (viewModel.SelectedLoginMethod == LoginMethod.Modern)
			{
				return true;
			}

			var strongPassword = passwordCheckFactory().IsStrongPassword(viewModel.LegacyLoginViewModel.Value.Password);
			if (strongPassword)
			{
				return true;
			}

			// For a weak password, the user is told to change it and shown the account view. The
			// user is then logged out, and false makes the login fail.
			await ChangePasswordAsync(cancellationToken);
			await projectLogoutService.LogOutAsync(cancellationToken);
			return false;
		}

		private Task ChangePasswordAsync(CancellationToken cancellationToken)
		{
			ShowChangePasswordMessage();
			var accountService = accountServiceFactory();
			return accountService.ShowAccountAsync(cancellationToken);
		}

		private void ShowChangePasswordMessage()
			=> messageBoxService.Inform(Language.GetLang(nameof(LangKeys.LANG_CHANGE_PASSWORD_NOTICE)), Language.GetLang(nameof(LangKeys.LANG_CHANGE_PASSWORD)));
	}
}
