using Domain;
using Infrastructure.ORM.Persistence;
using Integration.Concepts.Configurations;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// Writes configurations through the ORM persister and clears the cached configurations after
	/// each successful write, so the builders read them anew.
	/// </summary>
	public class AttributeConfigurationPersister : IAttributeConfigurationPersister
	{
		private readonly IDbItemPersisterFactory persisterFactory;
		private readonly IItemCache itemCache;

		public AttributeConfigurationPersister(IDbItemPersisterFactory persisterFactory, IItemCache itemCache)
		{
			this.persisterFactory = persisterFactory;
			this.itemCache = itemCache;
		}

		public bool Save(global::Integration.Concepts.Configurations.AttributeConfiguration configuration)
		{
			bool success = persisterFactory.Get<global::Integration.Concepts.Configurations.AttributeConfiguration>().Save(configuration);
			if (success)
				itemCache.ClearCache<global::Integration.Concepts.Configurations.AttributeConfiguration>();
			return success;
		}

		public bool Delete(global::Integration.Concepts.Configurations.AttributeConfiguration configuration)
		{
			bool success = persisterFactory.Get<global::Integration.Concepts.Configurations.AttributeConfiguration>().Delete(configuration);
			if (success)
				itemCache.ClearCache<global::Integration.Concepts.Configurations.AttributeConfiguration>();
			return success;
		}
	}
}
