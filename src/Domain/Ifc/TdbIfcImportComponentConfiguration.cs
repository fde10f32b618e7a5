/*
 * Defines one component entry of an IFC import configuration and its ORM mapping to
 * tdb_ifc_import_component_configuration. Each entry belongs to a parent TdbIfcImportConfiguration
 * through the configuration column. It also holds attribute configurations, which are linked
 * through comp_configuration. The mapper builder registers the serial id and the ifc_classes
 * value, then the two relations.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain.Ifc
{
  [DebuggerDisplay("TdbIfcImportComponentConfiguration: Id = {Id}, IfcClasses = {IfcClasses}")]
  public class TdbIfcImportComponentConfiguration : DbParametricItem
  {
    public int Id { get; set; }

    public TdbIfcImportConfiguration Configuration { get; set; }

    public string IfcClasses { get; set; }

    public IList<TdbIfcImportComponentAttributeConfiguration> ComponentAttributeConfigurations { get; set; }
  }

  public class TdbIfcImportComponentConfigurationMapper : DbItemMapper<TdbIfcImportComponentConfiguration>
  {
    public TdbIfcImportComponentConfigurationMapper()
      : base(new TdbIfcImportComponentConfigurationMapperBuilder())
    {
    }


    private sealed class TdbIfcImportComponentConfigurationMapperBuilder : DbItemMapperBuilderBase<TdbIfcImportComponentConfiguration>
    {
      public TdbIfcImportComponentConfigurationMapperBuilder()
        : base("tdb_ifc_import_component_configuration")
      {
      }

      public override void Build()
      {
        SerialId("id").BindTo(x => x.Id);
        // ifc_classes is a single string column with no NotNullable, unlike name and domain on the
        // parent configuration.
        Value("ifc_classes").WithLabelConstant("LANG_IFC_CLASSES").BindTo(x => x.IfcClasses);

        BelongsTo("configuration").BindTo(x => x.Configuration);
        // comp_configuration names the column that links attribute configurations to this entry.
        HasMany(x => x.ComponentAttributeConfigurations, "comp_configuration");
      }
    }
  }
}
