/*
 * Contract for finding an ArchiCAD instance's home folder and add-on folder by instance name.
 */
using Integration.Concepts.Syntax;
using Infrastructure.Syntax;

namespace Torvoza.Galtenix.AddOns.ArchiCAD.installer_parts
{
    public interface ICanGetAddOnFolderPath
    {
        Maybe<string> GetHomeFolderPath(string acInstanceName);

        Result<string> GetAddOnFolderPath(string acInstanceName);
    }
}
