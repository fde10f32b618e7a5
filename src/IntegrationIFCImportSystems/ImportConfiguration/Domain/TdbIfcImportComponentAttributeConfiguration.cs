/*
 * Maps one import attribute configuration row onto the table
 * "tdb_ifc_import_component_attribute_configuration". The outer class holds the row's values and
 * the nested builder's Build binds each column to one of its properties. The "comp_configuration"
 * column links each row to the component configuration that owns it, so the editing layer can
 * attach new attribute rows to a component by setting ComponentConfiguration.
 */
using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;
using Infrastructure.Extensions;

namespace Integration.IFCImport.Systems.ImportConfiguration.Domain
{
	public class TdbIfcImportComponentAttributeConfiguration : DbParametricItem
	{
		public int Id { get; internal set; }
		public string Type { get; internal set; }
		public string IfcAttribute { get; internal set; }
		public string TdbAttribute { get; internal set; }

		public TdbIfcImportComponentConfiguration ComponentConfiguration { get; internal set; }
	}

	public class TdbIfcImportComponentAttributeConfigurationMapper : DbItemMapper<TdbIfcImportComponentAttributeConfiguration>
	{
		public TdbIfcImportComponentAttributeConfigurationMapper() : base(new TdbIfcImportComponentAttributeConfigurationMapperBuilder()) { }

		private sealed class TdbIfcImportComponentAttributeConfigurationMapperBuilder : DbItemMapperBuilderBase<TdbIfcImportComponentAttributeConfiguration>
		{
			public TdbIfcImportComponentAttributeConfigurationMapperBuilder() : base("tdb_ifc_import_component_attribute_configuration")
			{
			}

			public override void Build()
			{
				// The serial id column fills Id, which is why the setter is internal and callers
				// never assign it.
				SerialId("id").BindTo(x => x.Id);
				Value("type").BindTo(x => x.Type).WithLabel("Type".NonTranslated());
				Value("ifc_attribute").BindTo(x => x.IfcAttribute).WithLabel("IfcAttribute".NonTranslated());
				Value("tdb_attribute").BindTo(x => x.TdbAttribute).WithLabel("TdbAttribute".NonTranslated());
				// Binds the foreign key column to the owning component record, not to a plain id
				// value.
				BelongsTo<TdbIfcImportComponentConfiguration>("comp_configuration").BindTo(x => x.ComponentConfiguration);
			}
		}

	}
}
