/*
 * Maps file metadata onto database relations. The generic abstract mapper takes the relation name
 * from its subclass, so several file tables can share one column layout for id, name, type,
 * description, sizes, revision and the upload and change stamps. The non-generic FileMapper
 * applies that layout to the "file" relation and adds the many-to-many link to classifications.
 */
namespace Domain
{
    using Infrastructure;
    using Infrastructure.ORM;
    using Infrastructure.ORM.Attribute;
    using Languages;

    public abstract class FileMapper<TFile> : DbItemMapper<TFile>
        where TFile : FileMeta, new()
    {
        /// <summary>
        /// relationName chooses the table; every column below is expected to exist in it under the
        /// same name.
        /// </summary>
        protected FileMapper(string relationName)
            : base(relationName)
        {
            // Several columns also get a public id that differs from the column name, for example
            // fileid is exposed as "id" and uploaded as "created".
            this.SerialId("fileid")
                .WithPublicId("id")
                .BindTo(x => x.Id)
                .WithLabelConstant("LANG_ID");
            this.Value("document_name")
                .WithPublicId("name")
                .BindTo(x => x.Name)
                .WithLabelConstant("LANG_NAME");
            this.Value("document_type")
                .WithPublicId("type")
                .BindTo(x => x.Type)
                .WithLabelConstant("LANG_FILE_TYPE");
            this.Value("description")
                .BindTo(x => x.Description)
                .WithLabelConstant("LANG_DESCRIPTION");
            // Size, compressed size and revision are typed as unsigned integers in the attribute
            // layer, although the bound properties are int.
            this.Value("size")
                .BindTo(x => x.Size)
                .WithAttributeType(new AttributeType(AttributeDataType.UInt))
                .WithLabelConstant("LANG_SIZE");
            this.Value("compressed_size")
                .BindTo(x => x.CompressedSize)
                .WithAttributeType(new AttributeType(AttributeDataType.UInt))
                .WithLabelConstant("LANG_COMPRESSED_SIZE");
            this.Value("revision")
                .BindTo(x => x.Revision)
                .WithAttributeType(new AttributeType(AttributeDataType.UInt))
                .WithLabelConstant("LANG_REVISION");
            this.Value("uploaded")
                .WithPublicId("created")
                .BindTo(x => x.Created)
                .WithAttributeType(new AttributeType(AttributeDataType.DateTime))
                .WithLabelConstant("LANG_UPLOADED");
            // The uploader and last editor are Galtenix users referenced by a string foreign key.
            // Both links are read-only, so they are loaded but not written through this mapping.
            this.BelongsTo<GaltenixUser>("uploaded_by")
                .WithPublicId("created_by")
                .BindTo(x => x.CreatedBy)
                .ForeignKeyType(AttributeStorageType.String)
                .AsReadOnly();
            this.Value("updated")
                .WithPublicId("last_changed")
                .BindTo(x => x.Updated)
                .WithAttributeType(new AttributeType(AttributeDataType.DateTime))
                .WithLabelConstant("LANG_LAST_CHANGED");
            this.BelongsTo<GaltenixUser>("updated_by")
                .WithPublicId("last_changed_by")
                .BindTo(x => x.UpdatedBy)
                .ForeignKeyType(AttributeStorageType.String)
                .AsReadOnly();
        }
    }

    public class FileMapper : FileMapper<FileMeta>
    {
        public FileMapper() : base("file")
        {
            // Classifications are joined through file_classification_map, whose fileid column
            // points to the file and classification_id to each classification.
            this.HasMany(x => x.Classifications)
                .Through("file_classification_map")
                .ParentKey("fileid")
                .ChildKey("classification_id");
        }
    }
}
