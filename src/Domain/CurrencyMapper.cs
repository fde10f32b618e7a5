using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the currencies.</summary>
    public class CurrencyMapper : DbItemMapper<Currency>
    {
        public CurrencyMapper()
            : base(new CurrencyMapperBuilder())
        {
        }

        private sealed class CurrencyMapperBuilder : DbItemMapperBuilderBase<Currency>
        {
            public CurrencyMapperBuilder()
                : base("currency")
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
