namespace Domain
{
    using global::System.Collections.Generic;

    /// <summary>
    /// A file attached to rooms (table room_file; links in room_file_map).
    /// </summary>
    public class RoomFile : FileMeta, ISupportFileFor<RoomFile, Room>
    {
        /// <summary>Files of this kind are read by users who may read the rooms.</summary>
        public override bool HasReadPermission(IUserPermission user) => user.RoomRights.HasReadPermission();

        public IList<Room> Rooms { get; set; } = new List<Room>();
    }

    public class RoomFileMapper : FileMapper<RoomFile>
    {
        public RoomFileMapper()
            : base("room_file")
        {
            this.HasMany(x => x.Rooms)
                .Through("room_file_map")
                .ParentKey("fileid")
                .ChildKey("room_id");
            this.HasMany(x => x.Classifications)
                .Through("room_file_classification_map")
                .ParentKey("fileid")
                .ChildKey("classification_id");
        }
    }
}
