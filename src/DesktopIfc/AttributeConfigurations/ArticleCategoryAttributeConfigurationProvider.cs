/*
 * Supplies an attribute-configuration provider that contributes nothing: no merged configuration
 * for a category owner, no extra attribute definitions to load and no applicable persisted
 * configurations.
 */
using System.Collections.Generic;
using System.Linq;
using Infrastructure.ORM.Attribute;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Conventions;

namespace Desktop.Ifc.AttributeConfigurations
{
	/// <summary>
	/// Both load overloads and the applicable-configuration lookup return empty sequences rather
	/// than null, so callers can enumerate their results without a null check.
	/// </summary>
	public class ArticleCategoryAttributeConfigurationProvider : IGetMergedArticleConfiguration
	{
		#region Implementation of IGetMergedConfiguration

		/// <summary>
		/// Returns null for every instance, including a null one, so a caller gets no merged
		/// configuration from this provider.
		/// </summary>
		public IAttributeConfigurationExtended GetMergedConfiguration(IHaveCategory instance)
			=> null;

		#endregion

		#region Implementation of IConfigurationAttributesConvention

		/// <inheritdoc />
		public IEnumerable<DbAttributeDefinition> GetAdditionalAttributesToLoad(IEnumerable<IHaveCategory> categoryOwners) => Enumerable.Empty<DbAttributeDefinition>();

		/// <inheritdoc />
		public IEnumerable<DbAttributeDefinition> GetAdditionalAttributesToLoad() => Enumerable.Empty<DbAttributeDefinition>();

		/// <inheritdoc />
		public IEnumerable<IAttributeConfigurationPersisted> GetApplicableConfigurations(IEnumerable<IHaveCategory> categoryOwners) => Enumerable.Empty<IAttributeConfigurationPersisted>();
		#endregion
	}
}
