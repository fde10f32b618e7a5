using System;
using System.Linq;

namespace Frontend.Infrastructure.Updates
{
    public sealed class CommandLineArgumentsProvider : ICommandLineArgumentsProvider
    {
        public string[] Get() => Environment.GetCommandLineArgs().Skip(1).ToArray();
    }
}
