namespace Domain
{
    using global::System.Collections.Generic;

    /// <summary>
    /// A file attached to projects (table project_file; links in project_file_map).
    /// </summary>
    public class ProjectFile : FileMeta, ISupportFileFor<ProjectFile, ProjectEntity>
    {
        /// <summary>Files of this kind are read by users who may read the equipment.</summary>
        public override bool HasReadPermission(IUserPermission user) => user.EquipmentRights.HasReadPermission();

        public IList<ProjectEntity> Projects { get; set; } = new List<ProjectEntity>();
    }

    public class ProjectFileMapper : FileMapper<ProjectFile>
    {
        public ProjectFileMapper()
            : base("project_file")
        {
            this.HasMany(x => x.Projects)
                .Through("project_file_map")
                .ParentKey("fileid")
                .ChildKey("project_id");
            this.HasMany(x => x.Classifications)
                .Through("project_file_classification_map")
                .ParentKey("fileid")
                .ChildKey("classification_id");
        }
    }
}
