using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the folders of the report tree.</summary>
    public class ReportLevelMapper : DbItemMapper<ReportLevel>
    {
        public ReportLevelMapper()
            : base(new ReportLevelMapperBuilder())
        {
        }

        private sealed class ReportLevelMapperBuilder : DbItemMapperBuilderBase<ReportLevel>
        {
            public ReportLevelMapperBuilder()
                : base("report_level")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
                Value("parent_id").BindTo(x => x.ParentId);
                Value("built_in").BindTo(x => x.BuiltIn);
            }
        }
    }
}
