using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps users, keyed by their user name.</summary>
    public class GaltenixUserMapper : DbItemMapper<GaltenixUser>
    {
        public GaltenixUserMapper()
            : base(new GaltenixUserMapperBuilder())
        {
        }

        private sealed class GaltenixUserMapperBuilder : DbItemMapperBuilderBase<GaltenixUser>
        {
            public GaltenixUserMapperBuilder()
                : base("users")
            {
            }

            public override void Build()
            {
                Value("username").BindTo(x => x.UserName).WithAttributeType(new AttributeType(AttributeStorageType.String, AttributeDataType.Id));
                Value("full_name").BindTo(x => x.FullName).WithLabelConstant("LANG_NAME");
            }
        }
    }
}
