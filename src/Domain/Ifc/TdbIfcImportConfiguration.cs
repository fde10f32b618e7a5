/*
 * Defines a named IFC import configuration and maps it to tdb_ifc_import_configuration with an id,
 * a name, a domain and its component configurations. The HasMany here is the counterpart of the
 * BelongsTo("configuration") in the component mapper.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain.Ifc
{

  [DebuggerDisplay("TdbIfcImportConfiguration: Id = {Id}, Name = {Name}")]
  public class TdbIfcImportConfiguration : DbParametricItem
  {
    public int Id { get; set; }

    public string Name { get; set; }

    public string Domain { get; set; }

    public IList<TdbIfcImportComponentConfiguration> TdbIfcImportComponentConfigurations { get; set; }
  }

  public class TdbIfcImportConfigurationMapper : DbItemMapper<TdbIfcImportConfiguration>
  {
    public TdbIfcImportConfigurationMapper()
      : base(new TdbIfcImportConfigurationMapperBuilder())
    {
    }

    private sealed class TdbIfcImportConfigurationMapperBuilder : DbItemMapperBuilderBase<TdbIfcImportConfiguration>
    {
      public TdbIfcImportConfigurationMapperBuilder()
        : base("tdb_ifc_import_configuration")
      {
      }

      public override void Build()
      {
        SerialId("id").BindTo(x => x.Id);
        // Name and domain are both NotNullable, so a configuration cannot be stored without them.
        Value("name").WithLabelConstant("LANG_NAME").BindTo(x => x.Name).NotNullable();
        Value("domain").WithLabelConstant("LANG_DOMAIN").BindTo(x => x.Domain).NotNullable();

        // Uses the same configuration column that the component mapper binds with BelongsTo.
        HasMany(x => x.TdbIfcImportComponentConfigurations, "configuration");
      }
    }
  }
}
