using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps firms (the supplier table holds suppliers and manufacturers).</summary>
    public class FirmMapper : DbItemMapper<Firm>
    {
        public FirmMapper()
            : base(new FirmMapperBuilder())
        {
        }

        private sealed class FirmMapperBuilder : DbItemMapperBuilderBase<Firm>
        {
            public FirmMapperBuilder()
                : base("supplier")
            {
            }

            public override void Build()
            {
                SerialId("supplier_id").WithPublicId("id").BindTo(x => x.Id);
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
                Value("organization_no").BindTo(x => x.OrganisationNumber);
            }
        }
    }
}
