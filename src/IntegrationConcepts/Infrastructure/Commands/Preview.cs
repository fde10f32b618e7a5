/*
 * Adapts a command execution preview to also serve as an import preview, passing its commands and
 * request failures through unchanged.
 */
using Datahub.Integration.Infrastructure.Commands;
using System.Collections.Generic;

namespace Integration.Concepts.Infrastructure.Commands
{
    public class Preview : IImportPreview, ICommandExecutionPreview
    {
        private readonly ICommandExecutionPreview preview;

        public Preview(ICommandExecutionPreview preview)
        {
            this.preview = preview;
        }

        /// <summary>
        /// Each read goes to the wrapped preview, so results reflect its current state.
        /// </summary>
        public IEnumerable<ICommandRequest> Commands => preview.Commands;

        public IEnumerable<ICommandRequestFailure> CommandRequestFailures => preview.CommandRequestFailures;
    }
}
