using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the folders of the file classification tree, with their paths.</summary>
    public class FileClassificationMapper : DbItemMapper<FileClassification>
    {
        public FileClassificationMapper()
            : base(new FileClassificationMapperBuilder())
        {
        }

        private sealed class FileClassificationMapperBuilder : DbItemMapperBuilderBase<FileClassification>
        {
            public FileClassificationMapperBuilder()
                : base("file_classification")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
                Value("parent_id").BindTo(x => x.ParentId);
                Value("position").BindTo(x => x.Position);
                SelectAttribute("full_name", alias => $"(SELECT tree.full_path FROM file_classification_tree_path_helper tree WHERE tree.id = {alias}.id)")
                    .BindTo(x => x.FullName);
                HasMany(x => x.SubClassifications, "parent_id");
            }
        }
    }
}
