using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps report rows.</summary>
    public class ReportMapper : DbItemMapper<Report>
    {
        public ReportMapper()
            : base(new ReportMapperBuilder())
        {
        }

        private sealed class ReportMapperBuilder : DbItemMapperBuilderBase<Report>
        {
            public ReportMapperBuilder()
                : base("report")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
                Value("flag_no").BindTo(x => x.FlagNumber);
                Value("module").BindTo(x => x.Module);
                Value("shared").BindTo(x => x.Shared);
                Value("built_in").BindTo(x => x.BuiltIn);
                Value("created_by").BindTo(x => x.CreatedBy);
                Value("static_choices").BindTo(x => x.StaticChoices);
                Value("rdl").BindTo(x => x.Rdl);
                Value("parent_id").BindTo(x => x.ParentId);
            }
        }
    }
}
