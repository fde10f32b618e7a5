/*
 * An immutable record naming the servers, database and project for a login, with all five
 * properties required in an initializer.
 */
using System.Diagnostics.CodeAnalysis;

namespace Desktop.Common.Login
{
    public sealed record ProjectInfo
    {
        public ProjectInfo()
        {
        }

        /// <summary>
        /// Record with-expressions clone through this constructor. It copies each property by hand,
        /// so a new property must be added here or clones lose it. SetsRequiredMembers lets it run
        /// without an initializer.
        /// </summary>
        [SetsRequiredMembers]
        private ProjectInfo(ProjectInfo original)
        {
            OidcServerUrl = original.OidcServerUrl;
            BackendServerUrl = original.BackendServerUrl;
            DatabaseServerUrl = original.DatabaseServerUrl;
            DatabaseName = original.DatabaseName;
            ProjectId = original.ProjectId;
        }

        /// <summary>
        /// e.g., http://localhost:4001/
        /// </summary>
        public required string OidcServerUrl { get; init; }

        /// <summary>
        /// e.g., http://localhost:19104/
        /// </summary>
        public required string BackendServerUrl { get; init; }

        /// <summary>
        /// e.g., http://localhost:5432/
        /// </summary>
        public required string DatabaseServerUrl { get; init; }

        public required string DatabaseName { get; init; }

        public required string ProjectId { get; init; }
    }
}
