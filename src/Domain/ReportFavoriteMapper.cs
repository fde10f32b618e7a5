using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the PDF report favourites.</summary>
    public class ReportFavoriteMapper : DbItemMapper<ReportFavorite>
    {
        public ReportFavoriteMapper()
            : base(new ReportFavoriteMapperBuilder())
        {
        }

        private sealed class ReportFavoriteMapperBuilder : DbItemMapperBuilderBase<ReportFavorite>
        {
            public ReportFavoriteMapperBuilder()
                : base("report_favorite")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("report_id").BindTo(x => x.ReportId);
                Value("username").BindTo(x => x.UserName);
                Value("shared").BindTo(x => x.Shared);
            }
        }
    }
}
