using System;

namespace Frontend.Infrastructure.BugReporting
{
    /// <summary>
    /// Represents an error that occurs during JIRA preference retrieval.
    /// </summary>
    public class JiraPreferencesMissingException : Exception
    {
        /// <summary>
        /// Shared by the parameterless and inner-exception constructors so both report the same
        /// text.
        /// </summary>
        private const string DefaultMessage = "One or more JIRA preferences are missing.";

        /// <summary>
        /// Initializes a new instance of the <see cref="JiraPreferencesMissingException"/> class this is default 
        /// exception message if a missing JIRA preference occurred.
        /// </summary>
        public JiraPreferencesMissingException()
            : base(DefaultMessage) { }

        /// <inheritdoc cref="Exception(string)" />
        public JiraPreferencesMissingException(string message)
            : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="JiraPreferencesMissingException"/> class with the default exception 
        /// message if missing JIRA preference occurred and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <inheritdoc cref="Exception(string,Exception)" />
        public JiraPreferencesMissingException(Exception innerException)
            : base(DefaultMessage, innerException) { }

        /// <inheritdoc cref="Exception(string,Exception)" />
        public JiraPreferencesMissingException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
