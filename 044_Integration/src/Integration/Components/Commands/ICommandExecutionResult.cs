using System;
using System.Collections.Generic;

namespace Integration.Concepts.Components.Commands
{
    public interface ICommandExecutionResult
    {
        bool IsSuccessful { get; }

        IEnumerable<ICommandEvent> Events { get; }

        /// <summary>
        /// Exception and ErrorDescription carry failure details and are read together with
        /// IsSuccessful.
        /// </summary>
        Exception Exception { get; }

        string ErrorDescription { get; }
    }
}
