namespace Frontend.Infrastructure.Registry
{
    /// <summary>
    /// Reads the client's registry settings.
    /// </summary>
    public interface IRegistryProvider
    {
        string ReadString(Registry.Key key);

        int ReadInt(Registry.Key key, int defaultValue);
    }
}
