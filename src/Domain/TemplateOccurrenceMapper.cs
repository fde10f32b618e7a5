using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps occurrences of articles in room templates.</summary>
    public class TemplateOccurrenceMapper : DbItemMapper<TemplateOccurrence>
    {
        public TemplateOccurrenceMapper()
            : base(new TemplateOccurrenceMapperBuilder())
        {
        }

        private sealed class TemplateOccurrenceMapperBuilder : DbItemMapperBuilderBase<TemplateOccurrence>
        {
            public TemplateOccurrenceMapperBuilder()
                : base("standard_room_occurrence")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("article_id").BindTo(x => x.ArticleId);
                Value("standard_room_id").BindTo(x => x.RoomTemplateId);
                Value("quantity").BindTo(x => x.Quantity).WithAttributeType(AttributeDataType.Decimal);
                Value("existing_quantity").BindTo(x => x.ExistingQuantity).WithAttributeType(AttributeDataType.Decimal);
            }
        }
    }
}
