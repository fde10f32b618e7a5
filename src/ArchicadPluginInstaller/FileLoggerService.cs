using System;
using System.IO.Abstractions;

namespace ArchicadPluginInstaller
{
	/// <summary>
	/// Appends time-stamped lines to ArchicadPluginInstaller.log in the galteNix folder of the
	/// user's temp directory.
	/// </summary>
	public sealed class FileLoggerService : IFileLoggerService
	{
		private readonly IFileSystem fileSystem;

		public FileLoggerService(IFileSystem fileSystem)
		{
			this.fileSystem = fileSystem;
			LogFilePath = fileSystem.Path.Combine(fileSystem.Path.GetTempPath(), "galteNix", "ArchicadPluginInstaller.log");
		}

		public string LogFilePath { get; }

		public void Log(string message)
		{
			Write("INFO", message);
		}

		public void LogError(string message, Exception exception = null)
		{
			Write("ERROR", exception == null ? message : message + Environment.NewLine + exception);
		}

		private void Write(string level, string message)
		{
			try
			{
				fileSystem.Directory.CreateDirectory(fileSystem.Path.GetDirectoryName(LogFilePath));
				fileSystem.File.AppendAllText(LogFilePath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {level} {message}{Environment.NewLine}");
			}
			catch (Exception)
			{
				// A log that cannot be written must not stop the installation.
			}
		}
	}
}
