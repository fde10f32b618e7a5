namespace Domain.Entities
{
    /// <summary>Maps the pictures of the project (project_image).</summary>
    public class ProjectImageMapper : ImageMapper<ProjectImage>
    {
        public ProjectImageMapper()
            : base(new ImageMapperBuilder<ProjectImage>("project_image", "project_id", Infrastructure.AttributeDataType.Text))
        {
        }
    }
}
