namespace Domain
{
    /// <summary>
    /// The mapper of a file table whose builder names the table and, where the table has one, the
    /// column that ties a row to its project (read and written with the file).
    /// </summary>
    public abstract class FileMetaMapper<TFile> : FileMapper<TFile>
        where TFile : FileMeta, new()
    {
        protected FileMetaMapper(FileMetaMapperBuilderBase builder)
            : base(builder.RelationName)
        {
            if (builder.ProjectIdColumnName != null)
            {
                this.Value(builder.ProjectIdColumnName);
            }
        }

        protected abstract class FileMetaMapperBuilderBase
        {
            protected FileMetaMapperBuilderBase(string relationName)
            {
                this.RelationName = relationName;
            }

            public string RelationName { get; }

            internal string ProjectIdColumnName => this.ProjectIdColumn;

            /// <summary>The column that ties a row to its project; null when the table has none.</summary>
            protected virtual string ProjectIdColumn => null;
        }
    }
}
