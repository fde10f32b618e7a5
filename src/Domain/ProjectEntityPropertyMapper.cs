using Infrastructure.ORM.Property.Mapper;

namespace Domain
{
    /// <summary>
    /// The property mapper of the project. It offers all its database attributes; its placement
    /// key names the function programme's flags shown on the project.
    /// </summary>
    public class ProjectEntityPropertyMapper : ItemPropertyMapper<ProjectEntity>
    {
        /// <summary>The placement of function programme flags shown on the project.</summary>
        public const string DynGuiPlacementKey = "project";

        public ProjectEntityPropertyMapper(IItemPropertyMapperFactory mapperFactory)
            : base(mapperFactory)
        {
        }
    }
}
