/*
 * Abstract base that caches all valid attribute configurations and the selected one. It uses the
 * same lazy load and last-used selection as the article provider, but obtains its builder through
 * a factory. The builder is created on first use. It is dropped, together with both cached values,
 * whenever a CacheClearEvent arrives on the global messenger, so the next access rebuilds
 * everything. SetConfiguration records the choice both locally and in the builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Notification;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Ifc;

namespace Desktop.Ifc.AttributeConfigurations
{
    public abstract class ConfigurationManager : IConfigurationManager
    {
        /// <summary>
        /// Invoked on every load, so each reload gets the manager the factory returns at that
        /// moment.
        /// </summary>
        private readonly Func<IfcExternalAttributeManager> getExternalAttributeManager;
        private readonly Func<IAttributeConfigurationBuilderWrite> getConfigurationBuilder;
        /// <summary>
        /// Null until ConfigurationBuilder is first read, and again after a cache clear.
        /// </summary>
        private IAttributeConfigurationBuilderWrite configurationBuilder;
        private IList<IAttributeConfiguration> allConfigurations;
        private IAttributeConfiguration selectedConfiguration;

        protected ConfigurationManager(Func<IAttributeConfigurationBuilderWrite> getConfigurationBuilder, Func<IfcExternalAttributeManager> getExternalAttributeManager)
        {
            this.getConfigurationBuilder = getConfigurationBuilder;
            this.getExternalAttributeManager = getExternalAttributeManager;
            // The builder is reset before the configurations, so the next load runs against a
            // newly created builder.
            Messenger.GlobalMessenger.SubscribeTo<CacheClearEvent>(ccEvent =>
            {
                configurationBuilder = null;
                InvalidateCachedAttributeConfigurations();
            });
        }

        protected IAttributeConfigurationBuilderWrite ConfigurationBuilder
        {
            // Creates and stores the builder on first read. The setter lets subclasses replace it,
            // and assigning null makes the next read create a new one.
            get => configurationBuilder ?? (configurationBuilder = getConfigurationBuilder.Invoke());
            set => configurationBuilder = value;
        }

        public void InvalidateCachedAttributeConfigurations()
        {
            allConfigurations = null;
            selectedConfiguration = null;
        }

        /// <summary>
        /// The name the IFC jobs call <see cref="InvalidateCachedAttributeConfigurations"/> by.
        /// </summary>
        public void ReloadConfigurations() => InvalidateCachedAttributeConfigurations();

        public IEnumerable<IAttributeConfiguration> GetAllConfigurations()
        {
            // When a load finds no selectable configuration, the selection stays null and the full
            // load repeats on each call.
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
            selectedConfiguration = config;
            // Reading ConfigurationBuilder may create the builder here. The cast throws
            // InvalidCastException for a configuration that is not persisted, after the local
            // selection has already changed.
            ConfigurationBuilder.SetLastUsedConfiguration((IAttributeConfigurationPersisted)config);
        }

        private void LoadAllConfigurations()
        {
            // Cleared first so that an exception during loading leaves the cache empty and the
            // next call tries again.
            allConfigurations = null;
            selectedConfiguration = null;
            
            var validConfigs = LoadValidConfigurations(ConfigurationBuilder, getExternalAttributeManager.Invoke());
            // Configurations with HasApplicableToLimitation are still returned by
            // GetAllConfigurations but can never become the selection.
            var selectedConfigs = ConfigurationBuilder.GetLastUsedOrDefaultBaseConfigurations(validConfigs.Where(config => !config.HasApplicableToLimitation));
            var configToSelect = selectedConfigs.FirstOrDefault();

            allConfigurations = validConfigs.Cast<IAttributeConfiguration>().ToList();
            // Picks, by reference, the valid configuration equal to the builder's first choice.
            // The result is null when the builder returns nothing or a configuration not in the
            // list.
            selectedConfiguration = validConfigs.FirstOrDefault(config => config == configToSelect);
        }

        private IList<IAttributeConfigurationPersisted> LoadValidConfigurations(IAttributeConfigurationBuilderWrite builder, IExternalAttributeManager attributeManager)
        {
            var attributeConfigurations = builder.AllConfigurations(attributeManager);
            List<IAttributeConfigurationPersisted> validAttributeConfigurations;
            // On failure an empty list is returned, so GetAllConfigurations yields an empty
            // sequence and GetConfiguration returns null.
            if (!builder.TryGetAllValidConfigurations(attributeManager, out validAttributeConfigurations, attributeConfigurations))
            {
                return new List<IAttributeConfigurationPersisted>();
            }
            return validAttributeConfigurations;
        }
    }
}
