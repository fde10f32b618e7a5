namespace Domain
{
    using global::System.Collections.Generic;

    /// <summary>
    /// A file attached to roomLevels (table room_function_structure_file; links in room_function_structure_file_map).
    /// </summary>
    public class RoomLevelFile : FileMeta, ISupportFileFor<RoomLevelFile, RoomLevel>
    {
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
