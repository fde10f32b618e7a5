using System.Collections.Generic;

namespace ArchicadPluginInstaller
{
	/// <summary>
	/// Installs, checks and removes the galteNix add-on in every supported Archicad installation.
	/// </summary>
	public interface IInstaller
	{
		/// <summary>
		/// True when every installation for which the add-on's source files exist has them
		/// installed and equal to the source.
		/// </summary>
		bool AllAddOnInstalledAndUpToDate();

		bool AnyAddOnInstalled();

		/// <summary>
		/// The installations whose add-on is missing or outdated.
		/// </summary>
		IReadOnlyList<string> GetInstanceNamesForInstallation();

		/// <summary>
		/// Asks the user to close Archicad until no Archicad process runs. False when the user
		/// cancels.
		/// </summary>
		bool EnsureArchiCADNotRunning();

		InstallationResult Install();

		InstallationResult Uninstall();
	}
}
