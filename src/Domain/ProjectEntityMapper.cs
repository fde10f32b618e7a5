using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the project; its id is the project number.</summary>
    public class ProjectEntityMapper : DbItemMapper<ProjectEntity>
    {
        public ProjectEntityMapper()
            : base(new ProjectEntityMapperBuilder())
        {
        }

        private sealed class ProjectEntityMapperBuilder : DbItemMapperBuilderBase<ProjectEntity>
        {
            public ProjectEntityMapperBuilder()
                : base("project")
            {
            }

            public override void Build()
            {
                Value("id").BindTo(x => x.Id).WithAttributeType(new AttributeType(AttributeStorageType.String, AttributeDataType.Id));
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
            }
        }
    }
}
