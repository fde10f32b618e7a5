/*
 * Maps rows of tdb_export_view onto MidafenSystemOrComponent. Build binds unique_id to Id and adds
 * the text columns through Add and AddWithLabel. It also links Room and ProjectEntity, computes a
 * document count in SQL and attaches the dynamic GUI attributes. Each helper emits alias.column,
 * where the alias is supplied when the query is built.
 */
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;
using System;
using Domain;
using Infrastructure.ORM.Attribute;

namespace Desktop.Reports.CustomSources.Midafen
{
	class MidafenSystemOrComponentMapper : DbItemMapper<MidafenSystemOrComponent>
	{
		public MidafenSystemOrComponentMapper() : base(new MidafenSystemOrComponentMapperBuilder()) { }

		sealed class MidafenSystemOrComponentMapperBuilder : DbItemMapperBuilderBase<MidafenSystemOrComponent>
		{
			public MidafenSystemOrComponentMapperBuilder() : base("tdb_export_view") { }

			public override void Build()
			{
				// This is the item key. Its STRING storage with NUMBER type matches the foreign
				// key type in MidafenSystemOrComponentDataMapper, which the data rows use to
				// reference Id.
				Value("unique_id")
					.AsReadOnly()
					.BindTo(x => x.Id)
					.WithAttributeType(new AttributeType(AttributeStorageType.STRING, AttributeDataType.NUMBER));

				Add("location", "LANG_LOCATION_CODE");

				Add("sys_class", "LANG_SYSTEM_CLASSIFICATION");

				Add("sys_number", "LANG_MIDAFEN_SYSTEM_RUN_NO");

				Add("comp_class", "LANG_TFM_TYPE");

				Add("comp_number", "LANG_MIDAFEN_COMPONENT_RUN_NO");

				Add("typeUnique", "LANG_TYPE_UNIQUE");

				Add("number", "LANG_MIDAFEN_CLASSIFICATION_NUMBER");

				Add("item_name", "LANG_NAME");

				Add("description", "LANG_DESCRIPTION");

				Add("location_description", "LANG_LOCATION");

				// Add sets TEXT first, and this chained call then sets BIG_NUMBER for quantity.
				Add("quantity", "LANG_QUANTITY").WithAttributeType(AttributeDataType.BIG_NUMBER);

				Add("quantity_unit", "LANG_UNIT");

				// The export columns in DefaultMidafenExportBuilder, such as room_id_room_func_no,
				// begin with this relation's column name.
				BelongsTo<Room>("room_id").BindTo(x => x.Room);				

				Add("responsibility", "LANG_RESPONSIBILITY");

				Add("contract_no", "LANG_CONTRACT");

				AddWithLabel("contract_name", $"{Languages.Language.Get("LANG_CONTRACT")} - {Languages.Language.Get("LANG_NAME")}");

				AddWithLabel("ns3420_code", $"{Languages.Language.Get("LANG_MIDAFEN_NS3420")} - {Languages.Language.Get("LANG_CODE")}");

				AddWithLabel("ns3420_text", $"{Languages.Language.Get("LANG_MIDAFEN_NS3420")} - {Languages.Language.Get("LANG_NS_TEXT")}");
				
				Add("status", "LANG_STATUS");				

				Add("standard_comp_name", "LANG_STANDARD_COMPONENT");

				Add("product_name", "LANG_PRODUCT_NAME");

				Add("alternative_no", "LANG_ALTERNATIVE_TRADE_NO");

				Add("manufacturer_name", "LANG_MANUFACTURER");

				Add("supplier_name", "LANG_SUPPLIER");

				AddWithLabel("manufacturer_org_no", $"{Languages.Language.Get("LANG_MANUFACTURER")}/{Languages.Language.Get("LANG_ORGANIZATIONNO")}");

				AddWithLabel("supplier_org_no", $"{Languages.Language.Get("LANG_SUPPLIER")}/{Languages.Language.Get("LANG_ORGANIZATIONNO")}");

				// This value is not a stored column; it is computed per row by
				// BuildDocumentCountQuery.
				SelectAttribute("no_documents", alias => BuildDocumentCountQuery(alias)).WithLabelConstant("LANG_NUMBER_OF_DOCUMENTS").WithAttributeType(AttributeDataType.BIG_NUMBER);

				Value("project_id").WithAttributeType(AttributeDataType.TEXT).WithLabelConstant("LANG_PROJECT").AsReadOnly();
				// project_id is registered twice: once as a visible read-only value, and once as
				// the ProjectEntity relation that MidafenSearchAttributeBuilder's project options
				// use.
				BelongsTo<ProjectEntity>("project_id").BindTo(x => x.ProjectEntity);

				// Makes the custom fields from MidafenDynamicGuiAttributesItemLoader available as
				// extra attributes.
				AddCustomAttributeHandler<MidafenDynamicGuiAttributesItemLoader>();
			}

			/// <summary>
			/// The query has three cases. If system_id is set, it counts that system's file map
			/// rows. If classification_id is set, it gives 0. Otherwise it adds the component's
			/// files to the standard component's files. For example, 2 component files plus a
			/// standard component with 3 files gives 5.
			/// </summary>
			string BuildDocumentCountQuery(string alias)
			{
				return $"(CASE WHEN system_id IS NOT NULL THEN (select count(*) from tdb_system_file_map fm where fm.system_id = {alias}.system_id) " +
					$"WHEN classification_id IS NOT NULL THEN 0  " +
					$"ELSE ((select count(*) from tdb_component_file_map cm where cm.component_id = {alias}.component_id) + " +
					$"case when {alias}.standard_component_id is not null then (select count(*) from tdb_standard_component_file_map sfm " +
					$"where sfm.component_id = {alias}.standard_component_id) else 0 end) END)";
			}

			/// <summary>
			/// The method selects alias.columnName with a label constant and the TEXT type. It
			/// returns the builder so callers can keep chaining, as quantity does.
			/// </summary>
			DbContextSelectAttributeDefinitionBuilder<MidafenSystemOrComponent> Add(string columnName, string labelConstant)
			{
				return SelectAttribute(columnName, alias => $"{alias}.{columnName}").WithLabelConstant(labelConstant).WithAttributeType(AttributeDataType.TEXT);
			}

			/// <summary>
			/// This works like Add but takes a composed label, whose lookups run when the call is
			/// made.
			/// </summary>
			DbContextSelectAttributeDefinitionBuilder<MidafenSystemOrComponent> AddWithLabel(string columnName, FormattableString label)
			{
				return SelectAttribute(columnName, alias => $"{alias}.{columnName}").WithLabel(label).WithAttributeType(AttributeDataType.TEXT);
			}
		}
	}
}
