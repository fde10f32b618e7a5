namespace Domain.Entities
{
    /// <summary>A picture of the project.</summary>
    public class ProjectImage : Image
    {
    }
}
