namespace Domain
{
    using global::System.Collections.Generic;

    /// <summary>
    /// A file attached to occurrences (table occurrence_file; links in occurrence_file_map).
    /// </summary>
    public class OccurrenceFile : FileMeta, ISupportFileFor<OccurrenceFile, Occurrence>
    {
        /// <summary>Files of this kind are read by users who may read the equipment.</summary>
        public override bool HasReadPermission(IUserPermission user) => user.EquipmentRights.HasReadPermission();

        public IList<Occurrence> Occurrences { get; set; } = new List<Occurrence>();
    }

    public class OccurrenceFileMapper : FileMapper<OccurrenceFile>
    {
        public OccurrenceFileMapper()
            : base("occurrence_file")
        {
            this.HasMany(x => x.Occurrences)
                .Through("occurrence_file_map")
                .ParentKey("fileid")
                .ChildKey("occurrence_id");
            this.HasMany(x => x.Classifications)
                .Through("occurrence_file_classification_map")
                .ParentKey("fileid")
                .ChildKey("classification_id");
        }
    }
}
