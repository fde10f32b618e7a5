using System.Collections.Generic;

namespace Galtenix.Client.Warmup
{
    /// <summary>
    /// The assemblies whose IoC modules the client loads at start-up. All parts are built into the
    /// one library assembly "Galtenix".
    /// </summary>
    public static class DesktopClientConfiguration
    {
        public static IEnumerable<string> NamesOfAssembliesToReflect { get; } = new[] { "Galtenix" };
    }
}
