using Infrastructure;
using Infrastructure.ORM;

namespace Domain
{
    /// <summary>Maps the change history rows of ProjectEntity items (log_project).</summary>
    public class ProjectLogEntryMapper : DbItemMapper<ProjectLogEntry>
    {
        public ProjectLogEntryMapper()
            : base(new ProjectLogEntryMapperBuilder())
        {
        }

        private sealed class ProjectLogEntryMapperBuilder : LogEntryMapperBuilderBase<ProjectLogEntry>
        {
            public ProjectLogEntryMapperBuilder()
                : base("log_project")
            {
            }

            protected override void BuildLoggedItem()
            {
                BelongsTo<ProjectEntity>("project_id").BindTo(x => x.ProjectEntity).ForeignKeyType(AttributeStorageType.String).AsReadOnly();
            }
        }
    }
}
