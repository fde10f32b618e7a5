using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the change lists log rows refer to.</summary>
    public class ChangeListMapper : DbItemMapper<ChangeList>
    {
        public ChangeListMapper()
            : base(new ChangeListMapperBuilder())
        {
        }

        private sealed class ChangeListMapperBuilder : DbItemMapperBuilderBase<ChangeList>
        {
            public ChangeListMapperBuilder()
                : base("change_list")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_CHANGE_LIST");
            }
        }
    }
}
