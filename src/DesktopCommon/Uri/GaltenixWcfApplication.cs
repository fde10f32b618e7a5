using System;
using Desktop.Common.Wcf;
using Domain;

namespace Desktop.Common.Uri {
	public static class GaltenixWcfApplication {
		/// <summary>
		/// Call galteNix process to carry out a not specified application uri action by sending a WCF message. If the
		/// project is specified the calling endpoint should ensure that the correct project is selected.
		/// If no wcf calling endpoint is active then the application is launched by the uri. If an
		/// error occurs, then error text is passed as the first parameter string in errorAction parameter.
		/// Returns true if the process should be shutdown.
		/// </summary>
		public static bool Call(Action<string> errorAction, IProject project, string launchUri, params object[] parameters) {
			// launchUri is a format string; parameters fill its placeholders, so braces in it must
			// be escaped.
			string uri = string.Format(launchUri, parameters);
			try {
				// A running application is tried first; the launch by URI is only a fallback.
				var callResult = UriApplicationLauncher.TryActivateRunningApplication(project, uri);

				if (!callResult.IsSuccessful) {
					// A failed activation still returns true below, so the caller shuts down after
					// reporting the error.
					errorAction.Invoke(callResult.ErrMsg);
				}
			} catch (System.ServiceModel.EndpointNotFoundException) {
				// galteNix not running
				bool launched = LaunchGaltenixByUri(UriLaunchConstants.BaseUri + uri);
				if (!launched) {
					errorAction.Invoke(null);
				}
				return launched;
			} catch (System.TimeoutException) {
				// Null signals a communication problem rather than a message from the application;
				// returning false keeps this process alive.
				errorAction.Invoke(null);
				return false;
			} catch (System.ServiceModel.FaultException) {
				errorAction.Invoke(null);
				return false;
			} catch (System.ServiceModel.CommunicationException) {
				errorAction.Invoke(null);
				return false;
			}
			return true;
		}

		private static bool LaunchGaltenixByUri(string launchUri) {
			//https://stackoverflow.com/questions/7982220/check-if-an-uri-scheme-is-supported-in-c
			try {
				// Starting a URI relies on a registered scheme handler; an unregistered scheme
				// raises Win32Exception.
				System.Diagnostics.Process.Start(launchUri);
			} catch (System.ComponentModel.Win32Exception) {
				return false;
			}
			return true;
		}
	}
}
