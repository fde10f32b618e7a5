/*
 * Supplies the default filter attributes for MidafenSystemOrComponent. The base class receives the
 * descriptor builder, while GetDefaultAttributes asks the stored property mapper for each default.
 */
using System.Collections.Generic;
using Desktop.Common.Filter.Defaults;
using Infrastructure;
using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property;
using Infrastructure.ORM.Property.Mapper;

namespace Desktop.Reports.CustomSources.Midafen
{
	/// <summary>
	/// Default filter for MidafenSystemOrComponent. Its only default attribute is the Id.
	/// </summary>
	public class DefaultMidafenSystemOrComponentFilterFactory : DefaultFilterFactoryBase<MidafenSystemOrComponent>
	{
		readonly IItemPropertyMapper<MidafenSystemOrComponent> mapper;

		public DefaultMidafenSystemOrComponentFilterFactory(IItemPropertyMapperAttributeDescriptorBuilder<MidafenSystemOrComponent> descriptorBuilder, IItemPropertyMapper<MidafenSystemOrComponent> itemPropertyMapper) : base(descriptorBuilder)
		{
			// These checks run after base(descriptorBuilder) has already executed.
			descriptorBuilder.ThrowIfNull(nameof(descriptorBuilder));
			itemPropertyMapper.ThrowIfNull(nameof(itemPropertyMapper));

			mapper = itemPropertyMapper;
		}

		protected override IEnumerable<FilterAttributeDefinition> GetDefaultAttributes()
		{
			// The sequence is lazy, so the mapper is only queried when it is enumerated. The
			// explicit cast throws if the returned property is not a FilterAttributeDefinition.
			yield return (FilterAttributeDefinition) mapper.GetProperty(x => x.Id);
		}
	}
}
