using System;

namespace ArchicadPluginInstaller
{
	/// <summary>
	/// Writes the installer's log, a plain text file the user can send in when an install fails.
	/// </summary>
	public interface IFileLoggerService
	{
		string LogFilePath { get; }

		void Log(string message);

		void LogError(string message, Exception exception = null);
	}
}
