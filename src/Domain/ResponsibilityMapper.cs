using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps responsibilities, keyed by their code.</summary>
    public class ResponsibilityMapper : DbItemMapper<Responsibility>
    {
        public ResponsibilityMapper()
            : base(new ResponsibilityMapperBuilder())
        {
        }

        private sealed class ResponsibilityMapperBuilder : DbItemMapperBuilderBase<Responsibility>
        {
            public ResponsibilityMapperBuilder()
                : base("responsibility")
            {
            }

            public override void Build()
            {
                Value("code").BindTo(x => x.Code).WithAttributeType(new AttributeType(AttributeStorageType.String, AttributeDataType.Id));
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
            }
        }
    }
}
