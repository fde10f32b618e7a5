namespace Integration.Concepts
{
    /// <summary>
    /// The attributes an external application offers for occurrences.
    /// </summary>
    public interface IExternalOccurrenceAttributeManager : IExternalAttributeManager
    {
    }
}
