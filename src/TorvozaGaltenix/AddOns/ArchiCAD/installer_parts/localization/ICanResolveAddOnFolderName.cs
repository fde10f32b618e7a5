/*
 * Maps a locale to its add-on folder name and lists all known names.
 */
using System.Collections.Generic;

namespace Torvoza.Galtenix.AddOns.ArchiCAD.installer_parts.localization
{

    public interface ICanResolveAddOnFolderName
    {
        IEnumerable<string> AllPossibleNames { get; }

        string GetNameFor(Locale locale);
    }
}
