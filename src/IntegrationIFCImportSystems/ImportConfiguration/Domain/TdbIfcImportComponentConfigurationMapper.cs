/*
 * Maps component configuration records to the tdb_ifc_import_component_configuration table. Each
 * record has a serial id, a link back to its owning import configuration, an IFC classes value
 * column and a one-to-many list of attribute configurations.
 */
using Infrastructure.ORM;
using Infrastructure.Extensions;
using Infrastructure.ORM.MapperBuilders;

namespace Integration.IFCImport.Systems.ImportConfiguration.Domain
{
    public class TdbIfcImportComponentConfigurationMapper : DbItemMapper<TdbIfcImportComponentConfiguration>
    {
        public TdbIfcImportComponentConfigurationMapper() : base(new TdbIfcImportComponentConfigurationMapperBuilder())
        {
        }

        private sealed class TdbIfcImportComponentConfigurationMapperBuilder : DbItemMapperBuilderBase<TdbIfcImportComponentConfiguration>
        {
            public TdbIfcImportComponentConfigurationMapperBuilder() : base("tdb_ifc_import_component_configuration")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                BelongsTo<TdbIfcImportConfiguration>("configuration").BindTo(x => x.Configuration);
                Value("ifc_classes").BindTo(x => x.IfcClasses).WithLabel("IfcClasses".NonTranslated());
                // Attribute configurations are related to this component configuration through
                // their comp_configuration column.
                HasMany(x => x.AttributeConfigurations, "comp_configuration");
            }
        }
    }
}
