/*
 * Declares the operations for listing, reading, choosing and resetting attribute configurations,
 * as implemented by BimplusAttributeConfigurationManagerBase.
 */
using System.Collections.Generic;
using Integration.Concepts;

namespace Integration.Bimplus.AttributeConfigurations
{
	public interface IBimplusAttributeConfigurationManager
	{
		IEnumerable<IAttributeConfiguration> GetAllConfigurations();
		IAttributeConfiguration GetConfiguration();
		void SetConfiguration(IAttributeConfiguration config);
		void ResetConfigurations();
	}
}
