using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the budget groups.</summary>
    public class BudgetGroupMapper : DbItemMapper<BudgetGroup>
    {
        public BudgetGroupMapper()
            : base(new BudgetGroupMapperBuilder())
        {
        }

        private sealed class BudgetGroupMapperBuilder : DbItemMapperBuilderBase<BudgetGroup>
        {
            public BudgetGroupMapperBuilder()
                : base("budget_group")
            {
            }

            public override void Build()
            {
                Value("no").BindTo(x => x.Code).WithAttributeType(new AttributeType(AttributeStorageType.String, AttributeDataType.Id)).WithLabelConstant("LANG_CODE");
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
            }
        }
    }
}
