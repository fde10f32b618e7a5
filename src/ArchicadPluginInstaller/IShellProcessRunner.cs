namespace ArchicadPluginInstaller
{
	/// <summary>
	/// Starts programs through the shell and looks for running processes.
	/// </summary>
	public interface IShellProcessRunner
	{
		/// <summary>
		/// Runs the program through the shell, elevated, and waits for it. False when it could not
		/// be started (e.g. the user declined the elevation prompt) or ended with a non-zero code.
		/// </summary>
		bool RunProgram(string fileName, string arguments, out int exitCode);

		bool IsProcessRunning(string processName);
	}
}
