using Infrastructure.ORM;

namespace Domain
{
    /// <summary>The project as a stored item; its Id is the project number.</summary>
    public class ProjectEntity : DbParametricItem, ISupportImage, ISupportFile<ProjectFile>
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
