/*
 * Starts the WPF client. It shows a splash image and lets the Velopack update hooks run, then
 * configures the dependency container and wraps this application in a ClientApplication, which
 * runs the rest of startup and exit. The Velopack hooks keep two Start Menu shortcuts for
 * ArchicadPluginInstaller.exe in step with install, restart after update, and uninstall. The
 * container has to be configured before ClientApplication is built from Container.Instance. On
 * exit, ClientApplication's own exit is awaited before WPF's.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using ArchicadPluginInstaller;
using Desktop.Common;
using Desktop.Common.Login;
using Desktop.Common.ModuleRegistration;
using Desktop.Common.Uri;
using Desktop.Common.Warmups;
using Desktop.Ipc;
using Domain;
using Galtenix.Client.Configuration;
using Galtenix.Client.GlobalEvents;
using Galtenix.Client.Globalization;
using Galtenix.Client.Ipc;
using Galtenix.Client.MainViews;
using Galtenix.Client.Modules;
using Galtenix.Client.Warmup;
using Frontend.Infrastructure;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.FrameworkConfiguration;
using static Frontend.Infrastructure.Notification.Messenger;
using Frontend.Infrastructure.Updates;
using Frontend.WPF;
using Frontend.WPF.Services;
using Infrastructure;
using Infrastructure.Extensions;
using Infrastructure.Framework.Execution;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Tasks;
using Velopack;
using Velopack.Locators;
using Velopack.Logging;
using Velopack.Windows;
using Languages;

namespace Galtenix.Client
{
	public sealed partial class App : IDisposable
	{
		private const string InstallShortcutName = "Install galteNix Archicad AddIn";
		private const string ArchicadAddInInstallAumid = "galteNix.AC.AddIn.Install";
		private const string UninstallShortcutName = "Uninstall galteNix Archicad AddIn";
		private const string ArchicadAddInUninstallAumid = "galteNix.AC.AddIn.Uninstall";

		private ClientApplication application;

		private readonly EnsureActivateContextCreated theme = new EnsureActivateContextCreated(true);

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "No neeed do dispose WPF application")]
		public void Dispose()
		{
			// The application field stays null until OnStartup assigns it, so Dispose may run
			// before there is anything to dispose there.
			this.theme?.Dispose();
			this.application?.Dispose();
		}

		protected async override void OnStartup(StartupEventArgs e)
		{
			var splashScreen = new SplashScreen("Images/splashscreen.png");
			// With autoClose the splash screen closes itself, so no Close call has to be kept
			// anywhere.
			splashScreen.Show(autoClose: true);

			// Run comes before any other startup work because Velopack can launch this executable
			// just to run a hook. For a fast callback such as the uninstall one, the process ends
			// once the hook returns.
			VelopackApp.Build()
				.OnFirstRun((version) =>
				{
					CreateArchicadInstallerShortcuts();
				})
				.OnRestarted((version) =>
				{
					// The restarted hook fires after an update has been applied, so the shortcuts
					// are written again for the updated install.
					CreateArchicadInstallerShortcuts();
				})
				.OnBeforeUninstallFastCallback((version) =>
				{
					// The uninstall hook removes the same two shortcuts that the first-run and
					// restarted hooks create.
					DeleteArchicadInstallerShortcuts();
				})
				.Run();

			base.OnStartup(e);

			// The container is configured here, before Container.Instance is read below; the
			// configuration builder also includes the warmup assemblies for reflection.
			Configure
				.DiscoverAndConfigure<ContainerCreator>(configurationBuilder =>
				{
					configurationBuilder.Include(Warmup.DesktopClientConfiguration.NamesOfAssembliesToReflect);
				});

			application = new ClientApplication(this, Container.Instance);
			// The client is registered globally with the wrapper before StartAsync begins, so
			// startup code can already reach it.
			GaltenixClient.InitializeGaltenixClient(application);

			// Because the method is async void, awaiting keeps the dispatcher pumping while login
			// and warmups run. An exception from StartAsync is raised on the dispatcher.
			await application.StartAsync(CancellationToken.None);
		}

		protected async override void OnExit(ExitEventArgs e)
		{
			// The wrapper's exit, which cancels its pipe server, is awaited before WPF's own
			// OnExit runs.
			await application.ExitAsync(CancellationToken.None);
			base.OnExit(e);
		}

		private static void CreateArchicadInstallerShortcuts()
		{
			var logger = VelopackLocator.Current?.Log;
			logger?.LogInformation("Creating Archicad installer shortcuts");

			// Both shortcuts start the same executable in the app's base directory, with -i to
			// install or -u to uninstall. Each shortcut has its own AUMID, so Windows treats them
			// as separate Start Menu entries.
			ShortcutCreator.CreateShortcut(InstallShortcutName, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ArchicadPluginInstaller.exe"), new[] { "-i" }, new[] { ShortcutLocation.StartMenu }, Path.Combine(AppDomain.CurrentDomain.BaseDirectory), true, ArchicadAddInInstallAumid);
			ShortcutCreator.CreateShortcut(UninstallShortcutName, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ArchicadPluginInstaller.exe"), new[] { "-u" }, new[] { ShortcutLocation.StartMenu }, Path.Combine(AppDomain.CurrentDomain.BaseDirectory), true, ArchicadAddInUninstallAumid);

			logger?.LogInformation("Archicad installer shortcuts created");
		}

		private static void DeleteArchicadInstallerShortcuts()
		{
			// Clean up shortcuts before uninstall
			ShortcutCreator.DeleteShortcut(InstallShortcutName, new[] { ShortcutLocation.StartMenu });
			ShortcutCreator.DeleteShortcut(UninstallShortcutName, new[] { ShortcutLocation.StartMenu });
		}

		/// <summary>
		/// Conditional("DEBUG") removes every call to this method from non-DEBUG builds. In a DEBUG
		/// build it asks to attach a debugger when -debug is on the command line.
		/// </summary>
		[Conditional("DEBUG")]
		private static void AttachDebuggerIfRequested()
		{
			if (CommandLine.CommandLineHasParameter("-debug"))
			{
				Debugger.Launch();
			}
		}
	}
}
