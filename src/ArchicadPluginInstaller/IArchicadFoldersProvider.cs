using DotNetWindowsRegistry;

namespace ArchicadPluginInstaller
{
	/// <summary>
	/// Finds an Archicad installation's home folder and its Add-On folder from its registry key.
	/// </summary>
	public interface IArchicadFoldersProvider
	{
		/// <summary>
		/// The folder of the executable named by the instance key's default value; null when the
		/// value is empty or the executable does not exist.
		/// </summary>
		string GetHomeFolderPath(IRegistryKey productKey, string instanceName);

		/// <summary>
		/// Null when no Add-On folder exists; error then lists what was searched.
		/// </summary>
		string GetAddOnFolderPath(IRegistryKey productKey, string instanceName, out string error);
	}
}
