using System.Linq;
using Desktop.Common.AttributeConfiguration;
using Desktop.Common.Registry;
using Domain;
using Frontend.Infrastructure.Preferences;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;
using Languages;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// The attribute configurations of one ArchiCAD type, the one the user last chose remembered
	/// under the add-in's prefix. The current one is the last used or default configuration
	/// without a category limitation, as the sync options pick it; with none stored that is the
	/// built-in one, which maps nothing and so is not valid.
	/// </summary>
	public abstract class AcAttributeConfigurationBuilder : AttributeConfigurationBuilder {
		private readonly AcExternalAttributeManager externalAttributeManager;

		protected AcAttributeConfigurationBuilder(IConfigurationAttributeDefinitionManager galtenixAttributeManager, IUserPermission currentUser, Registry.Key lastUsedKey,
			IUserPreferenceService userPreferenceService, IItemCache cache, AcExternalAttributeManager externalAttributeManager)
			: base(galtenixAttributeManager, currentUser, new LastUsedAttributeConfigurationRegistryStorageHelper(lastUsedKey.WithPrefix(Registry.Prefix.ArchiCAD), userPreferenceService), cache) {
			this.externalAttributeManager = externalAttributeManager;
		}

		public AcExternalAttributeManager ExternalAttributeManager => externalAttributeManager;

		public IAttributeConfigurationExtended GetCurrentConfig() {
			IAttributeConfigurationBuilderRead builder = this;
			return builder.GetLastUsedOrDefaultBaseConfigurations(AllConfigurations(externalAttributeManager).Where(conf => !conf.HasApplicableToLimitation)).First();
		}

		protected override IAttributeConfigurationPersisted GetPreBuiltConfigurationInstance(IExternalAttributeManager manager) {
			var configuration = NewAttributeConfiguration();
			configuration.Name = Language.GetLang("LANG_DEFAULT");
			configuration.IsReadOnly = true;
			configuration.GaltenixConfigAttributeManager = GaltenixAttributeManager;
			configuration.BuildAndValidateElements(manager);
			return configuration;
		}
	}
}
