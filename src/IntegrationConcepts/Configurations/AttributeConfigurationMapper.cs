/*
 * Maps AttributeConfiguration to the "external_app_configuration" relation. NeedsKey, IsReadOnly
 * and the element list have no columns here.
 */
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;

namespace Integration.Concepts.Configurations
{
	public class AttributeConfigurationMapper : DbItemMapper<AttributeConfiguration>
	{
		private sealed class AttributeConfigurationMapperBuilder : DbItemMapperBuilderBase<AttributeConfiguration>
		{
			public AttributeConfigurationMapperBuilder()
				: base("external_app_configuration")
			{
			}

			public override void Build()
			{
				SerialId("id").BindTo((AttributeConfiguration x) => x.Id);
				Value("name").BindTo((AttributeConfiguration x) => x.Name).NotNullable();
				Value("config_type").BindTo((AttributeConfiguration x) => x.Type).NotNullable();
				// Stored as a varchar array; the ApplicableTo getter splits each entry on '#' to
				// rebuild identifiers.
				Value("applicable_to").BindTo((AttributeConfiguration x) => x.DbApplicableTo).WithAttributeType(new AttributeType(AttributeStorageType.VarcharArray));
				Value("available_to_users").BindTo((AttributeConfiguration x) => x.AvailableToUsers).NotNullable();
				Value("is_default").BindTo((AttributeConfiguration x) => x.IsDefault).NotNullable();
			}
		}

		public AttributeConfigurationMapper()
			: base(new AttributeConfigurationMapperBuilder())
		{
		}
	}
}
