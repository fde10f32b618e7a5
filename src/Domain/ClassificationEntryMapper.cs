using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the codes of the classification types, each with its type.</summary>
    public class ClassificationEntryMapper : DbItemMapper<ClassificationEntry>
    {
        public ClassificationEntryMapper()
            : base(new ClassificationEntryMapperBuilder())
        {
        }

        private sealed class ClassificationEntryMapperBuilder : DbItemMapperBuilderBase<ClassificationEntry>
        {
            public ClassificationEntryMapperBuilder()
                : base("classification_entry")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                BelongsTo("type_id").BindTo(x => x.ClassificationType);
                Value("code").BindTo(x => x.Code).WithLabelConstant("LANG_CODE");
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
                Value("description").BindTo(x => x.Description).WithLabelConstant("LANG_DESCRIPTION");
                Value("parent_id").BindTo(x => x.ParentId);
            }
        }
    }
}
