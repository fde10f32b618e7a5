using System;
using Domain;

namespace Frontend.Infrastructure.Registry
{
    /// <summary>
    /// Reads the client's registry settings for the open project. Each key names its own registry
    /// path, so the values read are the client's settings of the current user.
    /// </summary>
    public class RegistryProvider : IRegistryProvider
    {
        public RegistryProvider(IProject project)
        {
            Project = project ?? throw new ArgumentNullException(nameof(project));
        }

        public IProject Project { get; }

        public string ReadString(Registry.Key key) => Registry.ReadString(key);

        public int ReadInt(Registry.Key key, int defaultValue) => Registry.ReadInt(key, defaultValue);
    }
}
