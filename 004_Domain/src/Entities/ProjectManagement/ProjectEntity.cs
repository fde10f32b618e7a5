using Infrastructure.ORM;

namespace Domain.Entities.ProjectManagement
{
    /// <summary>The project as a stored item; its Id is the project number.</summary>
    public class ProjectEntity : DbParametricItem, IProject, ISupportImage
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
