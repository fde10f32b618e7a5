namespace Domain
{
    /// <summary>
    /// A file attached to a responsibility (table article_responsibility_file, one responsibility
    /// a file).
    /// </summary>
    public class ResponsibilityFile : FileMeta, ISupportFileFor
    {
        public Responsibility Responsibility { get; set; }
    }

    public class ResponsibilityFileMapper : FileMapper<ResponsibilityFile>
    {
        public ResponsibilityFileMapper()
            : base("article_responsibility_file")
        {
            this.BelongsTo<Responsibility>("responsibility")
                .BindTo(x => x.Responsibility)
                .ForeignKeyType(Infrastructure.AttributeStorageType.String);
            this.HasMany(x => x.Classifications)
                .Through("article_responsibility_file_classification_map")
                .ParentKey("fileid")
                .ChildKey("classification_id");
        }
    }
}
