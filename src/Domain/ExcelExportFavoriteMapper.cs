using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the Excel export favourites.</summary>
    public class ExcelExportFavoriteMapper : DbItemMapper<ExcelExportFavorite>
    {
        public ExcelExportFavoriteMapper()
            : base(new ExcelExportFavoriteMapperBuilder())
        {
        }

        private sealed class ExcelExportFavoriteMapperBuilder : DbItemMapperBuilderBase<ExcelExportFavorite>
        {
            public ExcelExportFavoriteMapperBuilder()
                : base("excel_export_favorite")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("excel_export_id").BindTo(x => x.ExcelExportId);
                Value("username").BindTo(x => x.UserName);
                Value("shared").BindTo(x => x.Shared);
            }
        }
    }
}
