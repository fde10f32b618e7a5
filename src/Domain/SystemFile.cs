namespace Domain
{
    using global::System.Collections.Generic;

    /// <summary>
    /// A file attached to systems (table system_file; links in system_file_map).
    /// </summary>
    public class SystemFile : FileMeta, ISupportFileFor<SystemFile, System>
    {
        /// <summary>Files of this kind are read by users who may read the equipment.</summary>
        public override bool HasReadPermission(IUserPermission user) => user.EquipmentRights.HasReadPermission();

        public IList<System> Systems { get; set; } = new List<System>();
    }

    public class SystemFileMapper : FileMapper<SystemFile>
    {
        public SystemFileMapper()
            : base("system_file")
        {
            this.HasMany(x => x.Systems)
                .Through("system_file_map")
                .ParentKey("fileid")
                .ChildKey("system_id");
            this.HasMany(x => x.Classifications)
                .Through("system_file_classification_map")
                .ParentKey("fileid")
                .ChildKey("classification_id");
        }
    }
}
