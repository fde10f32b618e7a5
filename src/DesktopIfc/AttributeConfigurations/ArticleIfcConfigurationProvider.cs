/*
 * Caches the valid article attribute configurations and the selected one, loading both lazily from
 * the configuration builder and an external attribute manager that is fetched anew for each load.
 * Both getters reload whenever either cached value is null, so after an invalidation, or after a
 * load that selects nothing, the next call loads again. Setting a configuration stores it locally
 * and also hands it to the builder as the last used one, which the builder consults when choosing
 * the selection on a later load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galtenix.Client.Bim;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Ifc.Articles;

namespace Desktop.Ifc.AttributeConfigurations
{
    public class ArticleIfcConfigurationProvider : IArticleIfcConfigurationProvider
    {
        private readonly IAttributeConfigurationBuilderWrite configurationBuilder;
        /// <summary>
        /// Invoked on every load rather than once, so each reload works with the manager the
        /// factory returns at that moment.
        /// </summary>
        private readonly Func<IfcExternalArticleAttributeManager> getExternalAttributeManager;
        /// <summary>
        /// Null means not loaded; both getters treat a null here or in selectedConfiguration as a
        /// cache miss.
        /// </summary>
        private IList<IAttributeConfiguration> allConfigurations;
        private IAttributeConfiguration selectedConfiguration;

        /// <summary>
        /// The builder arrives as the concrete article builder but is kept and used only through
        /// the write interface.
        /// </summary>
        public ArticleIfcConfigurationProvider(ArticleAttributeConfigurationBuilder configurationBuilder, Func<IfcExternalArticleAttributeManager> getExternalAttributeManager)
        {
            this.configurationBuilder = configurationBuilder;
            this.getExternalAttributeManager = getExternalAttributeManager;
        }

        public void InvalidateCachedAttributeConfigurations()
        {
            allConfigurations = null;
            selectedConfiguration = null;
        }

        public IEnumerable<IAttributeConfiguration> GetAllArticleConfigurations()
        {
            // Because the selection is checked too, a load that finds no selectable configuration
            // is repeated on every call.
            if (allConfigurations == null || selectedConfiguration == null)
            {
                LoadAllConfigurations();
            }
            return allConfigurations;
        }

        public IAttributeConfiguration GetArticleConfiguration()
        {
            if (allConfigurations == null || selectedConfiguration == null)
            {
                LoadAllConfigurations();
            }
            return selectedConfiguration;
        }

        public void SetArticleConfiguration(IAttributeConfiguration articleConfiguration)
        {
            selectedConfiguration = articleConfiguration;
            // The cast throws InvalidCastException for a configuration that is not
            // IAttributeConfigurationPersisted, after the local selection has already changed.
            configurationBuilder.SetLastUsedConfiguration((IAttributeConfigurationPersisted)articleConfiguration);
        }

        private void LoadAllConfigurations()
        {
            // Cleared first so an exception partway through leaves both fields null and the next
            // getter call retries.
            allConfigurations = null;
            selectedConfiguration = null;
            
            var validConfigs = LoadValidConfigurations(configurationBuilder, getExternalAttributeManager.Invoke());
            // Configurations with HasApplicableToLimitation are excluded as selection candidates
            // but still appear in allConfigurations.
            var selectedConfigs = configurationBuilder.GetLastUsedOrDefaultBaseConfigurations(validConfigs.Where(config => !config.HasApplicableToLimitation));
            var configToSelect = selectedConfigs.FirstOrDefault();

            allConfigurations = validConfigs.Cast<IAttributeConfiguration>().ToList();
            // Matched by reference against the valid list; if the builder picks nothing or
            // something outside that list, the selection stays null.
            selectedConfiguration = validConfigs.FirstOrDefault(config => config == configToSelect);
        }

        private IList<IAttributeConfigurationPersisted> LoadValidConfigurations(IAttributeConfigurationBuilderWrite builder, IExternalAttributeManager attributeManager)
        {
            var attributeConfigurations = builder.AllConfigurations(attributeManager);
            List<IAttributeConfigurationPersisted> validAttributeConfigurations;
            // A failed validation gives an empty list rather than null, so the getters return an
            // empty sequence and a null selection.
            if (!builder.TryGetAllValidConfigurations(attributeManager, out validAttributeConfigurations, attributeConfigurations))
            {
                return new List<IAttributeConfigurationPersisted>();
            }
            return validAttributeConfigurations;
        }
    }
}
