/*
 * Base class for the IFC occurrence, room and system configuration managers that caches the valid
 * attribute configurations and the selected one. It loads them lazily through a builder and an
 * external attribute manager that subclasses supply as factories. The builder is created on first
 * need and kept, while the external manager is requested anew for each load. A global
 * CacheClearEvent drops both the builder and the cached lists, so the next get rebuilds
 * everything; SetConfiguration records the choice as last used through the builder.
 */
using Desktop.Common.Events;
using static Frontend.Infrastructure.Notification.Messenger;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Ifc;
using Integration.Ifc.Configuration;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Galtenix.Client.Bim
{
    public abstract class IfcConfigurationManager : IIfcConfigurationManager
    {
        private readonly Func<IAttributeConfigurationBuilderWrite> getConfigurationBuilder;
        private readonly Func<IfcExternalAttributeManager> getExternalAttributeManager;

        /// <summary>
        /// Created lazily by SetConfiguration or LoadAllConfigurations, and reset to null when the
        /// cache is cleared.
        /// </summary>
        private IAttributeConfigurationBuilderWrite configurationBuilder;
        private IList<IAttributeConfiguration> allConfigurations;
        private IAttributeConfiguration selectedConfiguration;

        protected IfcConfigurationManager(
            Func<IAttributeConfigurationBuilderWrite> getConfigurationBuilder,
            Func<IfcExternalAttributeManager> getExternalAttributeManager)
        {
            this.getConfigurationBuilder = getConfigurationBuilder;
            this.getExternalAttributeManager = getExternalAttributeManager;

            // Clearing the builder forces a fresh one from getConfigurationBuilder on the next
            // load or set.
            GlobalMessenger.SubscribeTo<CacheClearEvent>(ccEvent =>
                {
                    configurationBuilder = null;
                    ReloadConfigurations();
                });
        }
        
        public void ReloadConfigurations()
        {
            allConfigurations = null;
            selectedConfiguration = null;
        }

        [SuppressMessage("ReSharper", "CollectionNeverUpdated.Local")]
        public IEnumerable<IAttributeConfiguration> GetAllConfigurations()
        {
            // A load reruns whenever the selection is null, including after a load in which no
            // configuration matched.
            if (allConfigurations == null || selectedConfiguration == null)
            {
                LoadAllConfigurations();
            }

            return allConfigurations;
        }

        public IAttributeConfiguration GetConfiguration()
        {
            if (allConfigurations == null || selectedConfiguration == null)
            {
                LoadAllConfigurations();
            }

            return selectedConfiguration;
        }

        public void SetConfiguration(IAttributeConfiguration config)
        {
            // The value is stored as given, without checking that it is in allConfigurations.
            selectedConfiguration = config;

            if (configurationBuilder == null)
            {
                configurationBuilder = getConfigurationBuilder();
            }

            configurationBuilder.SetLastUsedConfiguration(config);
        }

        private void LoadAllConfigurations()
        {
            allConfigurations = null;
            selectedConfiguration = null;

            if (configurationBuilder == null)
            {
                configurationBuilder = getConfigurationBuilder();
            }

            var configurations = LoadValidConfigurations(configurationBuilder, getExternalAttributeManager());

            var configToSelect = configurationBuilder.GetLastUsedOrDefaultBaseConfigurations(configurations.Where(config => !config.HasApplicableToLimitation)).FirstOrDefault();

            allConfigurations = configurations.Cast<IAttributeConfiguration>().ToList();
            // Selection compares the persisted instances with ==, so a last-used configuration
            // that is not among the loaded ones leaves the selection null.
            selectedConfiguration = configurations.FirstOrDefault(config => config == configToSelect);
        }
        
        private IList<IAttributeConfigurationPersisted> LoadValidConfigurations(IAttributeConfigurationBuilderWrite builder, IExternalAttributeManager attributeManager)
        {
            var all = builder.AllConfigurations(attributeManager);

            if (!builder.TryGetAllValidConfigurations(attributeManager, out List<IAttributeConfigurationPersisted> valid, all))
            {
                // Any partial list returned through valid is discarded on failure, so callers see
                // either all valid configurations or none.
                return new List<IAttributeConfigurationPersisted>();
            }

            return valid;
        }
    }
}
