using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;

namespace Domain
{
    /// <summary>Maps the change history rows of FileMeta items (log_file).</summary>
    public class FileLogEntryMapper : DbItemMapper<FileLogEntry>
    {
        public FileLogEntryMapper()
            : base(new FileLogEntryMapperBuilder())
        {
        }

        private sealed class FileLogEntryMapperBuilder : LogEntryMapperBuilderBase<FileLogEntry>
        {
            public FileLogEntryMapperBuilder()
                : base("log_file")
            {
            }

            protected override void BuildLoggedItem()
            {
                BelongsTo<FileMeta>("file_id").BindTo(x => x.File).AsReadOnly();
                Value("file_revision").BindTo(x => x.FileRevision).WithLabelConstant("LANG_REVISION");
            }
        }
    }
}
