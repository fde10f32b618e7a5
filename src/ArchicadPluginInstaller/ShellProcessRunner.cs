using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace ArchicadPluginInstaller
{
	/// <summary>
	/// Runs programs with the "runas" verb, so the shell asks for administrator rights.
	/// </summary>
	public sealed class ShellProcessRunner : IShellProcessRunner
	{
		/// <summary>
		/// Win32 error returned when the user declines the elevation prompt.
		/// </summary>
		private const int ErrorCancelled = 1223;

		private readonly IFileLoggerService logger;

		public ShellProcessRunner(IFileLoggerService logger)
		{
			this.logger = logger;
		}

		public bool RunProgram(string fileName, string arguments, out int exitCode)
		{
			exitCode = -1;
			var startInfo = new ProcessStartInfo
			{
				FileName = fileName,
				Arguments = arguments,
				UseShellExecute = true,
				Verb = "runas",
				WorkingDirectory = AppContext.BaseDirectory
			};

			try
			{
				using (var process = Process.Start(startInfo))
				{
					if (process == null)
					{
						return false;
					}

					process.WaitForExit();
					exitCode = process.ExitCode;
					return exitCode == 0;
				}
			}
			catch (Win32Exception exc) when (exc.NativeErrorCode == ErrorCancelled)
			{
				logger.Log($"Running {fileName} {arguments} was cancelled by the user");
				return false;
			}
			catch (Exception exc)
			{
				logger.LogError($"Running {fileName} {arguments} failed", exc);
				return false;
			}
		}

		public bool IsProcessRunning(string processName)
		{
			var processes = Process.GetProcessesByName(processName);
			try
			{
				return processes.Any();
			}
			finally
			{
				foreach (var process in processes)
				{
					process.Dispose();
				}
			}
		}
	}
}
