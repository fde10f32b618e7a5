namespace Domain
{
    using global::System.Collections.Generic;

    /// <summary>
    /// A file attached to roomLevels (table room_function_structure_file; links in room_function_structure_file_map).
    /// </summary>
    public class RoomLevelFile : FileMeta, ISupportFileFor<RoomLevelFile, RoomLevel>
    {
        /// <summary>Files of this kind are read by users who may read the rooms.</summary>
        public override bool HasReadPermission(IUserPermission user) => user.RoomRights.HasReadPermission();

        public IList<RoomLevel> RoomLevels { get; set; } = new List<RoomLevel>();
    }

    public class RoomLevelFileMapper : FileMapper<RoomLevelFile>
    {
        public RoomLevelFileMapper()
            : base("room_function_structure_file")
        {
            this.HasMany(x => x.RoomLevels)
                .Through("room_function_structure_file_map")
                .ParentKey("fileid")
                .ChildKey("level_id");
            this.HasMany(x => x.Classifications)
                .Through("room_function_structure_file_classification_map")
                .ParentKey("fileid")
                .ChildKey("classification_id");
        }
    }
}
