using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the list settings.</summary>
    public class ListSettingMapper : DbItemMapper<ListSetting>
    {
        public ListSettingMapper()
            : base(new ListSettingMapperBuilder())
        {
        }

        private sealed class ListSettingMapperBuilder : DbItemMapperBuilderBase<ListSetting>
        {
            public ListSettingMapperBuilder()
                : base("list_setting")
            {
            }

            public override void Build()
            {
                Value("name").BindTo(x => x.Name).WithAttributeType(new AttributeType(AttributeStorageType.String, AttributeDataType.Id));
                Value("value").BindTo(x => x.Value);
            }
        }
    }
}
