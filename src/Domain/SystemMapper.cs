using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps technical systems.</summary>
    public class SystemMapper : DbItemMapper<System>
    {
        public SystemMapper()
            : base(new SystemMapperBuilder())
        {
        }

        private sealed class SystemMapperBuilder : DbItemMapperBuilderBase<System>
        {
            public SystemMapperBuilder()
                : base("tdb_system")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("project_id").BindTo(x => x.ProjectId);
                Value("no").BindTo(x => x.Number).WithLabelConstant("LANG_NUMBER");
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
                Value("guid").BindTo(x => x.Guid);
                // The system's entry of each classification type.
                ExtraRelatedItems<ClassificationEntry>("system_classification", "system_id", "classification_type_id", "classification_entry_id");
                BelongsTo<Occurrence>("system_component_id").BindTo(x => x.SystemComponent);
            }
        }
    }
}
