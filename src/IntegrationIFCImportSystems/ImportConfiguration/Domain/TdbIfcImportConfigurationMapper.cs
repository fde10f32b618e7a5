/*
 * Maps import configurations to the tdb_ifc_import_configuration table, binding a serial id and
 * the name and domain columns, and loading component configurations as a one-to-many relation.
 */
using Infrastructure.ORM;
using Infrastructure.Extensions;
using Infrastructure.ORM.MapperBuilders;


namespace Integration.IFCImport.Systems.ImportConfiguration.Domain
{
    public class TdbIfcImportConfigurationMapper : DbItemMapper<TdbIfcImportConfiguration>
    {
        public TdbIfcImportConfigurationMapper() : base(new TdbIfcImportConfigurationMapperBuilder())
        {
        }

        private sealed class TdbIfcImportConfigurationMapperBuilder : DbItemMapperBuilderBase<TdbIfcImportConfiguration>
        {
            public TdbIfcImportConfigurationMapperBuilder() : base("tdb_ifc_import_configuration")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("name").BindTo(x => x.Name).WithLabel("Navn".NonTranslated());
                Value("domain").BindTo(x => x.Domain).WithLabel("Domene".NonTranslated());
                // Uses the same configuration column that the component mapper binds with
                // BelongsTo, so both sides of the relation share one key.
                HasMany(x => x.ComponentConfigurations, "configuration");
            }
        }
    }
}
