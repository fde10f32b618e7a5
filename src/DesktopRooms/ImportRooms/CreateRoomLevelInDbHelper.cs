using Domain;
using Infrastructure.ORM.Persistence;

namespace Frontend.Integration.ExternalDataSources.Bim360.Rooms
{
    /// <summary>
    /// Writes a new top level of the project's room structure for an imported level.
    /// </summary>
    public class CreateRoomLevelInDbHelper
    {
        private readonly IProject project;
        private readonly IDbItemPersister<RoomLevel> levelPersister;

        public CreateRoomLevelInDbHelper(IProject project, IDbItemPersister<RoomLevel> levelPersister)
        {
            this.project = project;
            this.levelPersister = levelPersister;
        }

        /// <summary>The saved level, or null when it could not be saved.</summary>
        public RoomLevel CreateLevel(string name)
        {
            var level = new RoomLevel { Name = name, ProjectId = project.Id };
            return levelPersister.Save(level) ? level : null;
        }
    }
}
