namespace Domain.Entities
{
    /// <summary>A picture of an occurrence.</summary>
    public class OccurrenceImage : Image
    {
    }
}
