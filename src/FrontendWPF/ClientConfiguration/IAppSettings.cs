namespace Frontend.WPF.ClientConfiguration
{
    /// <summary>
    /// The registry key paths of the current project.
    /// </summary>
    public interface IAppSettings
    {
        string RelativeProjectRegistryKey { get; }

        string FullProjectRegistryKey { get; }
    }
}
