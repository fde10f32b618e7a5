namespace Domain
{
    using global::System.Collections.Generic;

    /// <summary>
    /// A file attached to roomTemplates (table standard_room_file; links in standard_room_file_map).
    /// </summary>
    public class RoomTemplateFile : FileMeta, ISupportFileFor<RoomTemplateFile, RoomTemplate>
    {
        /// <summary>Files of this kind are read by users who may read the rooms.</summary>
        public override bool HasReadPermission(IUserPermission user) => user.RoomRights.HasReadPermission();

        public IList<RoomTemplate> RoomTemplates { get; set; } = new List<RoomTemplate>();
    }

    public class RoomTemplateFileMapper : FileMapper<RoomTemplateFile>
    {
        public RoomTemplateFileMapper()
            : base("standard_room_file")
        {
            this.HasMany(x => x.RoomTemplates)
                .Through("standard_room_file_map")
                .ParentKey("fileid")
                .ChildKey("room_id");
            this.HasMany(x => x.Classifications)
                .Through("standard_room_file_classification_map")
                .ParentKey("fileid")
                .ChildKey("classification_id");
        }
    }
}
