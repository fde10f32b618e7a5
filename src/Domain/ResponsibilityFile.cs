namespace Domain
{
    /// <summary>
    /// A file attached to a responsibility (table article_responsibility_file, one responsibility
    /// a file).
    /// </summary>
    public class ResponsibilityFile : FileMeta, ISupportFileFor
    {
        /// <summary>Files of this kind are read by users who may read the equipment.</summary>
        public override bool HasReadPermission(IUserPermission user) => user.EquipmentRights.HasReadPermission();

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
