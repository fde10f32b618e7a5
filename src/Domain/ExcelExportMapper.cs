using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the stored Excel export definitions.</summary>
    public class ExcelExportMapper : DbItemMapper<ExcelExport>
    {
        public ExcelExportMapper()
            : base(new ExcelExportMapperBuilder())
        {
        }

        private sealed class ExcelExportMapperBuilder : DbItemMapperBuilderBase<ExcelExport>
        {
            public ExcelExportMapperBuilder()
                : base("excel_export")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
            }
        }
    }
}
