/*
 * Holds the IFC article configurations and the selected one, loading them lazily from the article
 * builder and wrapping each persisted configuration in an ArticleConfig. Both getters load when
 * either cached field is null, and ReloadConfigurations clears the cache so the next get reloads.
 * SetArticleConfiguration changes the selection and records it as last used through the builder.
 * The external attribute manager is requested from its factory on every load.
 */
using Desktop.Common.Events;
using static Frontend.Infrastructure.Notification.Messenger;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Ifc.Articles;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Galtenix.Client.Bim
{
    public class ArticleIfcConfigurationProvider : IArticleIfcConfigurationProvider
    {
        private readonly IAttributeConfigurationBuilderWrite configurationBuilder;
        private readonly Func<IfcExternalArticleAttributeManager> getExternalAttributeManager;

        /// <summary>
        /// Both fields are null until the first load and again after ReloadConfigurations.
        /// </summary>
        private IList<IHaveArticleConfiguration> allConfigurations;
        private IHaveArticleConfiguration selectedConfiguration;

        public ArticleIfcConfigurationProvider(
            ArticleAttributeConfigurationBuilder configurationBuilder,
            Func<IfcExternalArticleAttributeManager> getExternalAttributeManager)
        {
            this.configurationBuilder = configurationBuilder;
            this.getExternalAttributeManager = getExternalAttributeManager;
        }

        public void ReloadConfigurations()
        {
            allConfigurations = null;
            selectedConfiguration = null;
        }

        public IEnumerable<IHaveArticleConfiguration> GetAllArticleConfigurations()
        {
            // If loading selects nothing, selectedConfiguration stays null and every later call
            // loads again.
            if (allConfigurations == null || selectedConfiguration == null)
            {
                LoadAllConfigurations();
            }

            return allConfigurations;
        }

        public IHaveArticleConfiguration GetArticleConfiguration()
        {
            if (allConfigurations == null || selectedConfiguration == null)
            {
                LoadAllConfigurations();
            }

            return selectedConfiguration;
        }

        public void SetArticleConfiguration(IHaveArticleConfiguration articleConfiguration)
        {
            selectedConfiguration = articleConfiguration;

            // A null argument throws here, after selectedConfiguration has already been set to
            // null.
            configurationBuilder.SetLastUsedConfiguration(articleConfiguration.Configuration);
        }

        private void LoadAllConfigurations()
        {
            allConfigurations = null;
            selectedConfiguration = null;

            var configurations = LoadValidConfigurations(configurationBuilder, getExternalAttributeManager());

            // Only configurations without an applicable-to limitation can be preselected; the
            // builder picks the last used or default among them, and FirstOrDefault gives null
            // when none qualify.
            var configToSelect = configurationBuilder.GetLastUsedOrDefaultBaseConfigurations(configurations.Where(config => !config.HasApplicableToLimitation)).FirstOrDefault();

            allConfigurations = configurations.Select(c => new Integration.Ifc.Articles.ArticleConfig(c)).Cast<IHaveArticleConfiguration>().ToList();
            // The unwrapped Configuration is compared with ==, so configToSelect must be one of
            // the instances loaded above for anything to be selected.
            selectedConfiguration = allConfigurations.FirstOrDefault(config => config.Configuration == configToSelect);
        }

        private IList<IAttributeConfigurationPersisted> LoadValidConfigurations(IAttributeConfigurationBuilderWrite builder, IExternalAttributeManager attributeManager)
        {
            var all = builder.AllConfigurations(attributeManager);

            if (!builder.TryGetAllValidConfigurations(attributeManager, out List<IAttributeConfigurationPersisted> valid, all))
            {
                // When validation fails, any partial list the builder put in valid is kept; only a
                // null result is replaced by an empty list.
                return valid ?? new List<IAttributeConfigurationPersisted>();
            }

            return valid;
        }
    }
}
