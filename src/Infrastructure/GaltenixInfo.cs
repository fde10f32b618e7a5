using System;
using System.IO;
using System.Reflection;

namespace Infrastructure
{
    /// <summary>
    /// The build configurations the program is published in.
    /// </summary>
    public enum BuildConfigNames
    {
        Debug,
        DebugCloud,
        Development,
        PUBLISH,
    }

    /// <summary>
    /// Facts about the running program: its name, version and build configuration, and where it
    /// keeps its local data.
    /// </summary>
    public static class GaltenixInfo
    {
        private static readonly Assembly ProgramAssembly = typeof(GaltenixInfo).Assembly;

        /// <summary>
        /// Read from the assembly's configuration ("Debug", "DebugCloud", "Development"); any other
        /// configuration counts as a published build.
        /// </summary>
        public static BuildConfigNames BuildConfig()
        {
            var configuration = ProgramAssembly.GetCustomAttribute<AssemblyConfigurationAttribute>()?.Configuration;
            return Enum.TryParse(configuration, ignoreCase: true, out BuildConfigNames config) ? config : BuildConfigNames.PUBLISH;
        }

        public static bool DebugBuild()
        {
            var config = BuildConfig();
            return config == BuildConfigNames.Debug || config == BuildConfigNames.DebugCloud;
        }

        public static string GetVersion()
        {
            var informational = ProgramAssembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
            return string.IsNullOrEmpty(informational)
                ? ProgramAssembly.GetName().Version?.ToString() ?? "0.0.0.0"
                : informational.Split('+')[0];
        }

        /// <summary>
        /// The full informational version (with its build suffix), else the assembly version.
        /// </summary>
        public static string GetInformationalVersion()
            => ProgramAssembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion
               ?? ProgramAssembly.GetName().Version?.ToString() ?? "0.0.0.0";

        public static string ApplicationName() => "Galtenix";

        /// <summary>
        /// The application name, followed by the build configuration unless it is a published build,
        /// so builds of several configurations keep their local data apart.
        /// </summary>
        public static string ApplicationBuildName()
        {
            var config = BuildConfig();
            return config == BuildConfigNames.PUBLISH ? ApplicationName() : ApplicationName() + config;
        }

        public static string GetAppDataPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ApplicationBuildName());
        }

        public static string GetTempDataPath()
        {
            return Path.Combine(Path.GetTempPath(), ApplicationBuildName());
        }
    }
}
