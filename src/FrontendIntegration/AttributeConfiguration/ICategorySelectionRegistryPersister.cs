using Integration.Concepts.Configurations;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// Remembers, in the user's preferences, which configuration the user chose for a set of
	/// categories.
	/// </summary>
	public interface ICategorySelectionRegistryPersister
	{
		/// <summary>
		/// The configuration of the group stored as chosen; null when none is stored or it is no
		/// longer in the group.
		/// </summary>
		IAttributeConfigurationPersisted LoadSelection(ICategoryConfigurationGroup group);

		void SaveSelection(ICategoryConfigurationGroup group, IAttributeConfigurationPersisted configuration);

		void DeleteSelectionEntriesFromRegistry(ICategoryConfigurationGroup group);
	}
}
