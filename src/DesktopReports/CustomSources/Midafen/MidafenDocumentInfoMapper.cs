/*
 * Maps rows of tdb_document_export_view onto MidafenDocumentInfo. The nested builder's Build
 * registers every column as read-only, each with a label and an attribute type. Most columns are
 * reached only by column name, with no typed property. The updated_by column is the exception: it
 * is bound through UpdatedBy to a GaltenixUser relation.
 */
using Domain;
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;

namespace Desktop.Reports.CustomSources.Midafen
{
	class MidafenDocumentInfoMapper : DbItemMapper<MidafenDocumentInfo>
	{
		public MidafenDocumentInfoMapper() : base(new MidafenDocumentInfoMapperBuilder())
		{
		}

		sealed class MidafenDocumentInfoMapperBuilder : DbItemMapperBuilderBase<MidafenDocumentInfo>
		{
			/// <summary>
			/// The base builder receives the view name, and every Value call below names a column
			/// of that view.
			/// </summary>
			public MidafenDocumentInfoMapperBuilder() : base("tdb_document_export_view")
			{
			}

			public override void Build()
			{
				// The column is stored as a string but typed NUMBER, the same pairing
				// MidafenSystemOrComponentMapper uses for unique_id. Every other plain column here
				// is TEXT, FILE_SIZE or DATETIME.
				Value("number")
					.WithLabelConstant("LANG_NUMBER")
					.AsReadOnly()
					.WithAttributeType(new AttributeType(AttributeStorageType.STRING, AttributeDataType.NUMBER));

				Value("name")
					.WithLabelConstant("LANG_NAME")
					.AsReadOnly()
					.WithAttributeType(AttributeDataType.TEXT);

				Value("description")
					.WithLabelConstant("LANG_DESCRIPTION")
					.AsReadOnly()
					.WithAttributeType(AttributeDataType.TEXT);

				Value("contract_no")
					.WithLabelConstant("LANG_CONTRACT_NUMBER")
					.AsReadOnly()
					.WithAttributeType(AttributeDataType.TEXT);

				Value("responsibility")
					.WithLabelConstant("LANG_RESPONSIBILITY")
					.AsReadOnly()
					.WithAttributeType(AttributeDataType.TEXT);

				Value("status")
					.WithLabelConstant("LANG_STATUS")
					.AsReadOnly()
					.WithAttributeType(AttributeDataType.TEXT);

				Value("document_name")
					.WithLabelConstant("LANG_FILE_NAME")
					.AsReadOnly()
					.WithAttributeType(AttributeDataType.TEXT);

				// FILE_SIZE is used instead of TEXT, so the column is typed as a file size rather
				// than plain text.
				Value("size")
					.WithLabelConstant("LANG_SIZE")
					.AsReadOnly()
					.WithAttributeType(AttributeDataType.FILE_SIZE);

				// The user key is a string, so the foreign key type is set to STRING to match
				// GaltenixUser's key.
				BelongsTo<GaltenixUser>("updated_by")
					.ForeignKeyType(AttributeStorageType.STRING)
					.BindTo<GaltenixUser>(x => x.UpdatedBy)
					.AsReadOnly();

				Value("updated")
					.WithLabelConstant("LANG_UPDATED")
					.AsReadOnly()
					.WithAttributeType(AttributeDataType.DATETIME);

				// There is no single label constant for this column. The label joins two
				// translations with a space, and both lookups run when Build runs, so the label
				// uses the language active at that moment.
				Value("document_contract_no")
					.WithLabel($"{Languages.Language.Get("LANG_DOCUMENT")} {Languages.Language.Get("LANG_CONTRACT_NUMBER")}")
					.AsReadOnly()
					.WithAttributeType(AttributeDataType.TEXT);

				Value("tdb_file_folder_path")
					.WithLabelConstant("LANG_FILE_CLASSIFICATION_PATH")
					.AsReadOnly()
					.WithAttributeType(AttributeDataType.TEXT);

				Value("file_path")
					.WithLabelConstant("LANG_FILE_PATH")
					.AsReadOnly()
					.WithAttributeType(AttributeDataType.TEXT);
				
				// As in MidafenSystemOrComponentMapper, project_id is typed TEXT here.
				Value("project_id")
					.WithLabelConstant("LANG_PROJECT_ID")
					.AsReadOnly()
					.WithAttributeType(AttributeDataType.TEXT);
			}
		}
	}
}
