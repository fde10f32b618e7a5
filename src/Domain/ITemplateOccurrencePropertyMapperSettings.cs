namespace Domain
{
    /// <summary>The settings of the template occurrence property mapper.</summary>
    public interface ITemplateOccurrencePropertyMapperSettings : IOccurrencePropertyMapperSettings
    {
    }
}
