/*
 * Drives object selection in an external CAD application over a named pipe WCF channel and reports
 * every outcome to the user in message boxes. Each public Select method passes CallRemoteMethod
 * two things: a lambda that calls one proxy operation and packs its result flag and out error text
 * into a tuple, and a function that turns that text into the message shown. Process lookups by
 * name, limited to live processes in the current session, back the running check, the
 * multiple-instance guard and the window switch after a successful call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows;
using Desktop.Common.Uri;
using Infrastructure.Extensions;
using Languages;

namespace Desktop.Common.Wcf {
	public abstract class DbToModelWcfClientBase : IDbToModelWcfClient {
		private readonly string baseAddress;
		private readonly string processName;
		private readonly string notRunningErrorMsg;
		private readonly string busyErrorMsg;
		private readonly string runningMultipleErrorMsg;
		public const string EndPointSelectionManager = "SelectingObjects";

		protected DbToModelWcfClientBase(string baseAddress, string processName, string applicationName, string notRunningErrorMsg, string busyErrorMsg, string runningMultipleErrorMsg) {
			this.baseAddress = baseAddress;
			this.processName = processName;
			this.CadName = applicationName;
			this.notRunningErrorMsg = notRunningErrorMsg;
			this.busyErrorMsg = busyErrorMsg;
			this.runningMultipleErrorMsg = runningMultipleErrorMsg;
		}

		public string CadName { get; }

		/// <summary>
		/// True when at least one process named processName passes the exit and session filter in
		/// GetCadProcesses.
		/// </summary>
		public bool CadInstanceIsRunning() => WcfCadProcessInfo.GetCadProcesses(processName).Any();

		public void SelectRoomById(int roomId) {
			// On failure the message is the room-not-found text, then a space and the link hint
			// when the remote detail is blank, or a blank line and the remote detail otherwise.
			CallRemoteMethod<IDbToModelWcfProxy>(endPoint => Tuple.Create(endPoint.SelectRoomById(roomId, out string errMsg), errMsg),
				errMsg => Language.GetLang("LANG_NO_SUCH_ROOM_IN_MODEL") + (string.IsNullOrWhiteSpace(errMsg) ? " " + Language.GetLang("LANG_CHECK_ROOM_IS_LINKED") : "\n\n" + errMsg));
		}

		public void SelectOccurrenceByIfcGuid(int? roomId, int articleId, IEnumerable<string> ifcGuids) {
			CallRemoteMethod<IDbToModelWcfProxy>(endPoint => Tuple.Create(endPoint.SelectOccurrenceByIfcGuid(roomId, articleId, ifcGuids, out string errMsg), errMsg), CreateOccurrenceNotFoundErrorMessage);
		}

		public void SelectOccurrenceByRoomAndArticle(int roomId, int articleId) {
			CallRemoteMethod<IDbToModelWcfProxy>(endPoint => Tuple.Create(endPoint.SelectOccurrenceByRoomAndArticle(roomId, articleId, out string errMsg), errMsg), CreateOccurrenceNotFoundErrorMessage);
		}

		/// <summary>
		/// With blank remote detail the one long key is used on its own; otherwise the short key is
		/// followed by two line breaks and the remote text.
		/// </summary>
		private static string CreateOccurrenceNotFoundErrorMessage(string errorMessage) {
			var paragraph = new ParagraphBuilder();
			if (string.IsNullOrWhiteSpace(errorMessage)) {
				paragraph.Append("LANG_THE_OCCURRENCE_WAS_NOT_FOUND_IN_THE_MODEL_PLEASE_CHECK_THAT_ROOM_AND_ITEM_IS_LINKED_AND_THAT_THE_ITEM_OCCURS_IN_THE_ROOM_IN_REVIT");
			} else {
				paragraph.Append("LANG_THE_OCCURRENCE_WAS_NOT_FOUND_IN_THE_MODEL");
				paragraph.AppendNewLine().AppendNewLine();
				paragraph.AppendText(errorMessage);
			}
			return paragraph.ToString();
		}

		/// <summary>
		/// A new channel factory is built for every call. Exceptions other than the three caught
		/// ones propagate, but only after the finally block aborts the factory.
		/// </summary>
		private void CallRemoteMethod<TEndPoint>(Func<TEndPoint, Tuple<bool, string>> remoteMethod, Func<string, string> decorateErrorMessage) {
			var channelFactory = new ChannelFactory<TEndPoint>(new NetNamedPipeBinding(), new EndpointAddress(baseAddress + "/" + EndPointSelectionManager));
			var endPoint = channelFactory.CreateChannel();
			try {
				// The channel is created before this check; on an early return the finally block
				// aborts the factory too.
				if (!CheckSingleCadInstanceIsRunning()) return;
				var (success, errorInformation) = remoteMethod.Invoke(endPoint);
				// Closed with a one second timeout only after the remote call returns; on
				// exceptions the factory is aborted in the finally block.
				channelFactory.Close(new TimeSpan(0, 0, 0, 1));

				if (success) {
					SwitchToProcess();
				} else {
					// The text comes from decorateErrorMessage either way; blank remote detail
					// gets a Warning icon and non-blank detail an Error icon.
					MessageBox.Show(decorateErrorMessage.Invoke(errorInformation),
						Language.GetLang("LANG_ERROR"), MessageBoxButton.OK, string.IsNullOrWhiteSpace(errorInformation) ? MessageBoxImage.Warning : MessageBoxImage.Error);
				}
			} catch (EndpointNotFoundException) {
				MessageBox.Show(
					notRunningErrorMsg,
					Language.GetLang("LANG_ERROR"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
			} catch (TimeoutException) {
				// Timeouts and faults both show the busy message.
				MessageBox.Show(
					busyErrorMsg,
					Language.GetLang("LANG_ERROR"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
			} catch (FaultException) {
				MessageBox.Show(
					busyErrorMsg,
					Language.GetLang("LANG_ERROR"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
			} finally {
				channelFactory.Abort();
			}
		}

		private void SwitchToProcess() {
			// Takes the first matching process and returns without switching when none matches or
			// that process has no main window.
			var handle = WcfCadProcessInfo.GetCadProcesses(processName).FirstOrDefault();
			if (handle == null || handle.MainWindowHandle == IntPtr.Zero) return;
			NativeMethods.SwitchToThisWindow(handle.MainWindowHandle, true);
		}

		private bool CheckSingleCadInstanceIsRunning() {
			bool multipleProcessesAreRunning = WcfCadProcessInfo.GetCadProcesses(processName).HasMultiple();
			if (multipleProcessesAreRunning) {
				MessageBox.Show(
					runningMultipleErrorMsg,
					Language.GetLang("LANG_ERROR"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Holds a few process properties read once, so later filtering never touches the Process
		/// object again.
		/// </summary>
		private sealed class WcfCadProcessInfo {
			public IntPtr MainWindowHandle { get; private set; }
			private int SessionId { get; set; }
			private bool HasExited { get; set; }

			private WcfCadProcessInfo(Process process) {
				// The Process is disposed right after the three reads; unreadable values fall back
				// to not exited, session 0 and a zero window handle.
				using (process) {
					HasExited = SafeReadValue(() => process.HasExited, false);
					SessionId = SafeReadValue(() => process.SessionId, 0);
					MainWindowHandle = SafeReadValue(() => process.MainWindowHandle, IntPtr.Zero);
				}
			}

			/// <summary>
			/// Keeps processes that have not exited and share the caller's session; if the caller's
			/// session cannot be read it becomes -1 and no process matches. ToList runs the whole
			/// query, including the per-process reads, inside the try, so an ignorable error
			/// returns an empty sequence instead of surfacing during later enumeration.
			/// </summary>
			public static IEnumerable<WcfCadProcessInfo> GetCadProcesses(string processName) {
				try {
					return Process.GetProcessesByName(processName)
						.Select(p => new {process = p, cadProcess = new WcfCadProcessInfo(p)})
						.Where(a => !a.cadProcess.HasExited && a.cadProcess.SessionId == SafeReadValue(() => Process.GetCurrentProcess().SessionId, -1))
						.Select(a => a.cadProcess)
						.ToList();
				} catch (Exception e) when (CanIgnoreProcessException(e)) {
					return Enumerable.Empty<WcfCadProcessInfo>();
				}
			}

			private static TType SafeReadValue<TType>(Func<TType> valueReader, TType defaultValue) {
				try {
					return valueReader();
				} catch (Exception e) when (CanIgnoreProcessException(e)) {
					return defaultValue;
				}
			}

			/// <summary>
			/// Only these three exception types are ignored; any other exception propagates from
			/// both SafeReadValue and GetCadProcesses.
			/// </summary>
			private static bool CanIgnoreProcessException(Exception e) => e is System.ComponentModel.Win32Exception || e is InvalidOperationException || e is NotSupportedException;
		}
	}
}
