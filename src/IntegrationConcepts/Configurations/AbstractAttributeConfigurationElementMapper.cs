/*
 * Binds the shared columns of an attribute configuration element to a database relation. Each
 * subclass supplies only the relation name, so every mapped table needs these same columns.
 */
using Infrastructure.ORM;

namespace Integration.Concepts.Configurations
{
    public abstract class AbstractAttributeConfigurationElementMapper<T> : DbItemMapper<T> where T : AttributeConfigurationElement, new()
    {
        protected AbstractAttributeConfigurationElementMapper(string relationName) : base(relationName)
        {
            // The id comes from a serial column. The two label columns are the only values bound
            // without NotNullable.
            SerialId("id").BindTo(x => x.Id);
            Value("configuration").BindTo(x => x.Configuration).NotNullable();
            Value("galtenix_attribute_id").BindTo(x => x.GaltenixAttributeId).NotNullable();
            Value("galtenix_attribute_label").BindTo(x => x.GaltenixAttributeLabel);
            // Direction is stored through DbDirection, not through a direction property directly.
            Value("direction").BindTo(x => x.DbDirection).NotNullable();
            Value("external_attribute_id").BindTo(x => x.ExternalAttributeId).NotNullable();
            Value("external_attribute_label").BindTo(x => x.ExternalAttributeLabel);
        }
    }
}
