/*
 * Maps AttributeConfigurationElement to the "external_app_configuration_element" relation. The
 * generic base carries the column bindings, so a subclass element type can reuse them under its
 * own relation name. Only the id, owning configuration, both ids and labels, and the direction are
 * stored; the resolved definitions, IsReadOnly and the creation capability are not.
 */
using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;

namespace Integration.Concepts.Configurations
{
	public class AttributeConfigurationElementMapper : AttributeConfigurationElementMapperBase<AttributeConfigurationElement>
	{
		public AttributeConfigurationElementMapper()
			: base(new AttributeConfigurationElementMapperBuilder("external_app_configuration_element"))
		{
		}
	}

	public abstract class AttributeConfigurationElementMapperBase<T> : DbItemMapper<T> where T : AttributeConfigurationElement, new()
	{
		protected class AttributeConfigurationElementMapperBuilder : DbItemMapperBuilderBase<T>
		{
			public AttributeConfigurationElementMapperBuilder(string relationName)
				: base(relationName)
			{
			}

			public override void Build()
			{
				SerialId("id").BindTo((T x) => x.Id);
				Value("configuration").BindTo((T x) => x.Configuration).NotNullable();
				Value("galtenix_attribute_id").BindTo((T x) => x.GaltenixAttributeId).NotNullable();
				Value("galtenix_attribute_label").BindTo((T x) => x.GaltenixAttributeLabel);
				// Direction is stored through its integer DbDirection, not through the enum
				// property.
				Value("direction").BindTo((T x) => x.DbDirection).NotNullable();
				Value("external_attribute_id").BindTo((T x) => x.ExternalAttributeId).NotNullable();
				Value("external_attribute_label").BindTo((T x) => x.ExternalAttributeLabel);
			}
		}

		protected AttributeConfigurationElementMapperBase(AttributeConfigurationElementMapperBuilder mapperBuilder)
			: base(mapperBuilder)
		{
		}
	}
}
