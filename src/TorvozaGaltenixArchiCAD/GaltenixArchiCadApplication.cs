/*
 * Client application for running as an ArchiCAD plugin. A hidden, transparent WPF window stands in
 * for ArchiCAD's native main window. It is owned by the native handle and is created the first
 * time MainWindow is read. The spell-checking culture is read once from the database language and
 * then cached.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Frontend.Infrastructure;
using Frontend.Infrastructure.DI;
using Frontend.Resources.WPF;
using Infrastructure.Preferences;

namespace Torvoza.Galtenix.ArchiCAD {
	internal sealed class GaltenixArchiCadApplication : IGaltenixClientApplication {
		private readonly Lazy<Window> lazyMainWindow;

		private WindowInteropHelper mainWindowWrapper;

		private CultureInfo spellCheckingCulture;

		public GaltenixArchiCadApplication(IntPtr mainWindowHandle) {
			MainWindowHandle = mainWindowHandle;
			lazyMainWindow = new Lazy<Window>(WrapProcessMainWindow);
			ResourceManager.Initialize(new ArchicadResourceSource());
		}

		public CultureInfo SpellCheckingCulture {
			// Cached after the first read; later changes to the database language are not picked
			// up.
			get { return spellCheckingCulture ?? (spellCheckingCulture = Container.Instance.Get<IDatabaseLanguage>().GetDefaultCultureInfo()); }
		}

		public Window MainWindow {
			get {
				GC.KeepAlive(mainWindowWrapper);
				return lazyMainWindow.Value;
			}
		}

		public IntPtr MainWindowHandle { get; }

		public bool IsPlugin => true;

		public ApplicationType ApplicationType => ApplicationType.ArchiCAD;

		/// <summary>
		/// The dispatcher of whichever thread reads the property, not a fixed UI thread.
		/// </summary>
		public Dispatcher Dispatcher => Dispatcher.CurrentDispatcher;

		private Window WrapProcessMainWindow() {
			// True only when a WPF Application exists and its dispatcher belongs to another
			// thread. With no Application, it is false.
			var isDifferentThread = !Application.Current?.Dispatcher?.CheckAccess() ?? false;
			Window previousMainWindow = null;
			if (!isDifferentThread) {
				previousMainWindow = Application.Current?.MainWindow;
			}

			var mainWindow = new Window {
				Title = "Hidden Archicad main WPF window",
				Visibility = Visibility.Hidden,
				WindowState = WindowState.Minimized,
				WindowStyle = WindowStyle.None,
				ShowInTaskbar = false,
				Background = Brushes.Transparent,
			};

			mainWindowWrapper = new WindowInteropHelper(mainWindow) {
				Owner = MainWindowHandle
			};

			// Showing a window on the Application's thread can make it Application.MainWindow when
			// none is set, so the previous value is put back below.
			mainWindow.Show();

			if (Application.Current != null && !isDifferentThread) {
				Application.Current.MainWindow = previousMainWindow;
			}

			return mainWindow;
		}
	}
}
