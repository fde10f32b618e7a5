using System.Linq;
using Frontend.Infrastructure.Updates;

namespace Desktop.Common.Uri
{
    /// <summary>
    /// Finds the activation URI among the command-line arguments (Windows starts the client with the
    /// URI as an argument when a galtenix link is opened); <see cref="ActivationUri.None"/> when none.
    /// </summary>
    public sealed class ActivationUriParser
    {
        private readonly ICommandLineArgumentsProvider commandLineArgumentsProvider;

        public ActivationUriParser(ICommandLineArgumentsProvider commandLineArgumentsProvider)
        {
            this.commandLineArgumentsProvider = commandLineArgumentsProvider;
        }

        public ActivationUri GetActivationUri()
        {
            return commandLineArgumentsProvider.Get()
                .Select(ActivationUri.Parse)
                .FirstOrDefault(uri => uri.IsValid) ?? ActivationUri.None;
        }
    }
}
