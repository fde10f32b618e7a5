using System;
using System.Linq;

namespace Frontend.Infrastructure
{
    /// <summary>
    /// Switches on the process's command line, e.g. "-debug" or "-ignore-other-apps".
    /// </summary>
    public static class CommandLine
    {
        public static bool CommandLineHasParameter(string parameter)
            => Environment.GetCommandLineArgs().Skip(1).Contains(parameter, StringComparer.OrdinalIgnoreCase);
    }
}
