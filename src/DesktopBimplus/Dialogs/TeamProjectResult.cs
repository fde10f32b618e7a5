using System;
using System.Dynamic;

namespace Desktop.Bimplus.Dialogs
{
    /// <summary>
    /// Object containing information about the Team and Project that the current user has selected when opening the <see cref="TeamProjectDialog"/>.
    /// </summary>
    public readonly struct TeamProjectResult
    {
        public TeamProjectResult(bool clickedOk, string teamSlug, Guid projectId, Guid propertyTemplateId)
        {
            this.ClickedOk = clickedOk;
            this.TeamSlug = teamSlug;
            this.ProjectId = projectId;
            this.PropertyTemplateId = propertyTemplateId;
        }

        /// <summary>
        /// Empty slug and Guid.Empty ids; callers should check ClickedOk rather than the ids.
        /// </summary>
        public static TeamProjectResult Failed => new TeamProjectResult(false, string.Empty, Guid.Empty, Guid.Empty);

        /// <summary>
        /// If the user has selected OK in the <see cref="TeamProjectDialog"/>.
        /// </summary>
        public bool ClickedOk { get; }

        /// <summary>
        /// The URL "slug" of the Team that the user has selected.
        /// </summary>
        public string TeamSlug { get; }

        /// <summary>
        /// The ID of the project which the user has selected.
        /// </summary>
        public Guid ProjectId { get; }

        /// <summary>
        /// The ID of the default property template for the Project in Bimplus.
        /// </summary>
        public Guid PropertyTemplateId { get; }
    }
}
