/*
 * Builds the property list for files. It takes every database-mapped column under the files
 * heading, adds the creating and updating users as related mappers, and adds a computed column
 * listing each file's classification paths. Subclasses reuse this for other FileMeta types, and
 * FilePropertyMapper applies it to FileMeta itself.
 */
namespace Domain
{
    using Infrastructure;
    using Infrastructure.ORM;
    using Infrastructure.ORM.Attribute;
    using Infrastructure.ORM.Property.Mapper;
    using Languages;

    public abstract class FilePropertyMapper<TFile> : ItemPropertyMapper<TFile>
            where TFile : FileMeta, new()
    {
        /// <summary>
        /// Public and static so other code can refer to the computed classification column by this
        /// id.
        /// </summary>
        public static readonly string FileClassificationsPropertyId = "file_classifications";

        protected FilePropertyMapper(IItemPropertyMapperFactory mapperFactory)
            : base(mapperFactory)
        {
            this.AddAllPropertiesFromDbMapper(Language.Get("LANG_FILES"));

            this.AddRelatedMapper(x => x.CreatedBy, Language.Get("LANG_CREATED_BY"));
            this.AddRelatedMapper(x => x.UpdatedBy, Language.Get("LANG_UPDATED_BY"));
            // The select is a correlated subquery keyed on the alias of the outer file row.
            // string_agg joins the full_path of every mapped classification with ", ", so paths
            // "A/B" and "C" give "A/B, C" in no fixed order. A file without map rows yields NULL,
            // and a map row without a matching tree entry contributes nothing.
            var classificationAttr =
                this.NewSelectAttribute(
                        FileClassificationsPropertyId,
                        alias =>
                            "(SELECT string_agg(tree.full_path, ', ') "
                            + "FROM file_classification_map map LEFT JOIN file_classification_tree_path_helper tree ON (map.classification_id = tree.id) "
                            + $"WHERE map.fileid = {alias}.fileid)"
                    )
                    .WithAttributeType(AttributeDataType.String)
                    .WithLabelConstant("LANG_FILE_CLASSIFICATIONS")
                    .Build();

            this.AddProperty(classificationAttr, Language.Get("LANG_FILES"));
        }
    }

    public class FilePropertyMapper : FilePropertyMapper<FileMeta>
    {
        public FilePropertyMapper(IItemPropertyMapperFactory mapperFactory) : base(mapperFactory)
        {
        }
    }
}
