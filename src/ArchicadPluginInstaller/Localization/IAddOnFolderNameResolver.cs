using System.Collections.Generic;

namespace ArchicadPluginInstaller.Localization
{
	/// <summary>
	/// Resolves the localized name of the Add-On folder for each Archicad edition.
	/// </summary>
	public interface IAddOnFolderNameResolver
	{
		/// <summary>
		/// Gets all possibly localized Add-On folder names.
		/// </summary>
		IEnumerable<string> AllPossibleNames { get; }

		/// <summary>
		/// Gets translated Add-On folder name by <see cref="Locale"/>.
		/// </summary>
		string GetNameFor(Locale locale);
	}
}
