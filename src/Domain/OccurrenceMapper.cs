using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps occurrences of articles in rooms.</summary>
    public class OccurrenceMapper : DbItemMapper<Occurrence>
    {
        public OccurrenceMapper()
            : base(new OccurrenceMapperBuilder())
        {
        }

        /// <summary>The IFC GlobalId stored for the occurrence (table occurrence_guid); not bound to a property, read with GetValue.</summary>
        public AttributeDefinition GetGuidAttribute()
        {
            return GetAttributeDefinition("ifc_guid");
        }

        private sealed class OccurrenceMapperBuilder : DbItemMapperBuilderBase<Occurrence>
        {
            public OccurrenceMapperBuilder()
                : base("occurrence")
            {
            }

            public override void Build()
            {
                SerialId("occurrence_id").WithPublicId("id").BindTo(x => x.Id);
                Value("occurrence_no").BindTo(x => x.ClassificationNumber).WithLabelConstant("LANG_NUMBER");
                Value("article_id").BindTo(x => x.ArticleId);
                BelongsTo<Article>("article_id").BindTo(x => x.Article);
                Value("room_id").BindTo(x => x.RoomId);
                BelongsTo<Room>("room_id").BindTo(x => x.Room);
                Value("equipment_list_type_id").BindTo(x => x.EquipmentListTypeId);
                Value("parent_occurrence_id").BindTo(x => x.ParentOccurrenceId);
                Value("quantity").BindTo(x => x.Quantity).WithAttributeType(AttributeDataType.Decimal);
                Value("existing_quantity").BindTo(x => x.ExistingQuantity).WithAttributeType(AttributeDataType.Decimal);
                // An occurrence belongs to at most one primary system (table primary_system).
                SelectAttribute("primary_system_id", alias => $"coalesce((SELECT ps.system_id FROM primary_system ps WHERE ps.occurrence_id = {alias}.occurrence_id), 0)")
                    .BindTo(x => x.PrimarySystemId);
                SelectAttribute("is_system_component", alias => $"EXISTS (SELECT 1 FROM tdb_system s WHERE s.system_component_id = {alias}.occurrence_id)")
                    .BindTo(x => x.IsSystemComponent).WithAttributeType(AttributeDataType.Bool);
                SelectAttribute("ifc_guid", alias => $"(SELECT g.ifc_guid FROM occurrence_guid g WHERE g.occurrence_id = {alias}.occurrence_id ORDER BY g.ifc_guid LIMIT 1)")
                    .WithAttributeType(AttributeDataType.String);
            }
        }
    }
}
