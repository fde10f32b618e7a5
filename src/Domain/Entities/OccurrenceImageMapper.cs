namespace Domain.Entities
{
    /// <summary>Maps the pictures of an occurrence (occurrence_image).</summary>
    public class OccurrenceImageMapper : ImageMapper<OccurrenceImage>
    {
        public OccurrenceImageMapper()
            : base(new ImageMapperBuilder<OccurrenceImage>("occurrence_image", "occurrence_id"))
        {
        }
    }
}
