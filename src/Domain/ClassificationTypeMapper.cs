using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the classification types.</summary>
    public class ClassificationTypeMapper : DbItemMapper<ClassificationType>
    {
        public ClassificationTypeMapper()
            : base(new ClassificationTypeMapperBuilder())
        {
        }

        private sealed class ClassificationTypeMapperBuilder : DbItemMapperBuilderBase<ClassificationType>
        {
            public ClassificationTypeMapperBuilder()
                : base("classification_type")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
                Value("is_item_classification").BindTo(x => x.IsItemClassification);
                Value("is_system_classification").BindTo(x => x.IsSystemClassification);
                Value("is_number_giving").BindTo(x => x.IsNumberGiving);
                Value("is_status").BindTo(x => x.IsStatus);
            }
        }
    }
}
