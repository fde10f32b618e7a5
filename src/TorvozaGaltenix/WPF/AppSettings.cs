/*
 * Passes the registry key paths of the given project through to the client configuration
 * interface; both properties read from the project on each access.
 */
using Frontend.WPF.ClientConfiguration;
using Torvoza.Galtenix.Classes;

namespace Torvoza.Galtenix.WPF;

public class AppSettings : IAppSettings
{
    public AppSettings(ProjectBase project) {
        this.project = project;
    }

    public string RelativeProjectRegistryKey {
        get {
            return project.RelativeProjectRegistryKey;
        }
    }

    public string FullProjectRegistryKey {
        get {
            return project.FullProjectRegistryKey;
        }
    }

    private readonly ProjectBase project;
}
