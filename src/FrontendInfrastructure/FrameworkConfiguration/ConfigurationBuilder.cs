using System.Collections.Generic;

namespace Frontend.Infrastructure.FrameworkConfiguration
{
    /// <summary>
    /// Names the assemblies whose IoC modules Configure.DiscoverAndConfigure loads.
    /// </summary>
    public sealed class ConfigurationBuilder
    {
        private readonly List<string> assemblyNames = new List<string>();

        internal IReadOnlyList<string> AssemblyNames => assemblyNames;

        public ConfigurationBuilder Include(IEnumerable<string> namesOfAssemblies)
        {
            assemblyNames.AddRange(namesOfAssemblies);
            return this;
        }
    }
}
