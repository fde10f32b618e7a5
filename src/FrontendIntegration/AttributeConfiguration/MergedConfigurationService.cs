/*
 * Builds the attribute configuration used by the frontend by merging a base configuration with
 * category-specific configurations, both supplied by subclasses. For one item, it finds the
 * category configurations that apply to that item. It then picks a single one, preferring the
 * user's closest matching default and falling back to a default configuration from the matches.
 * Only the base and that choice are merged. Without an item, the base and every category
 * configuration are merged together.
 */
using Infrastructure.Extensions;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Configurations.Providers;
using Integration.Concepts.Syntax;
using Infrastructure.ORM.Attribute;
using System.Collections.Generic;
using System.Linq;

namespace Frontend.Integration.AttributeConfiguration
{
    /// <summary>
    /// Subclasses provide the base configuration, the category groups used for item matching and
    /// the flat list of category configurations.
    /// </summary>
    public abstract class MergedConfigurationService : IMergedConfigurationService
    {
        private readonly ICategoryUserPreferenceProvider userPreferenceProvider;
        private readonly IAttributeConfigurationBuilderWrite configurationBuilder;

        protected abstract IAttributeConfigurationExtended GetBaseAttributeConfiguration();
        protected abstract IEnumerable<ICategoryConfigurationGroup> GetCategoryConfigurationGroups();
        protected abstract IEnumerable<IAttributeConfigurationExtended> GetCategoryConfigurations();

        protected MergedConfigurationService(ICategoryUserPreferenceProvider userPreferenceProvider, IAttributeConfigurationBuilderWrite configurationBuilder)
        {
            this.userPreferenceProvider = userPreferenceProvider;
            this.configurationBuilder = configurationBuilder;
        }

       
        /// <summary>
        /// The merge list always starts with the base configuration, so the chosen category
        /// configuration is merged on top of it.
        /// </summary>
        public IAttributeConfigurationExtended GetMergedConfiguration(IHaveCategory externalItem)
        {
            var mainAttributeConfiguration = GetBaseAttributeConfiguration();

            var allConfigsWithRelevantApplicableToLimitations = GetRelevantConfigsForItemWithCategory(externalItem)
                .ToList();

            // With no applicable category configurations, the base is returned as is, without
            // going through the builder.
            if (!allConfigsWithRelevantApplicableToLimitations.Any())
            {
                return mainAttributeConfiguration;
            }

            var configsToBeMerged = new List<IAttributeConfigurationExtended>
            {
                mainAttributeConfiguration
            };

            // The user preference provider is asked first, restricted to the configurations that
            // matched this item.
            var userDefaultConfig = this.userPreferenceProvider.GetClosestMatchingUserDefault(
                externalItem,
                allConfigsWithRelevantApplicableToLimitations.Select(match => match.AttributeConfig));

            if (!userDefaultConfig.HasValue)
            {
                // Falls back to the default configuration from the matches when the user has no
                // matching preference.
                userDefaultConfig = GetBestMatchingConfig(allConfigsWithRelevantApplicableToLimitations); 
            }

            // Adds nothing when neither step found a configuration, so the builder then merges the
            // base alone.
            userDefaultConfig.DoMaybe(config => configsToBeMerged.Add(config));

            return this.configurationBuilder.MergeConfigs(configsToBeMerged);

        }

        /// <summary>
        /// Merges every category configuration, not just one, with the base in front.
        /// </summary>
        public IAttributeConfigurationExtended GetMergedConfiguration()
        {
            var mainAttributeConfiguration = GetBaseAttributeConfiguration();
            
            var allConfigs = GetCategoryConfigurations()
                .AsList();

            if (!allConfigs.Any())
            {
                return mainAttributeConfiguration;
            }

            var configsToBeMerged = new List<IAttributeConfigurationExtended>()
            {
                mainAttributeConfiguration
            };

            configsToBeMerged.AddRange(allConfigs);

            return configurationBuilder.MergeConfigs(configsToBeMerged);
        }

        /// <summary>
        /// True as soon as any category configuration exists, even just one.
        /// </summary>
        public bool HasMultipleConfigsInUse()
        {
            return GetCategoryConfigurations().Any();
        }

        /// <summary>
        /// Runs a full merge and removes repeated attribute definitions from the combined list.
        /// </summary>
        public IEnumerable<DbAttributeDefinition> GetMergedConfigurationGaltenixAttributes()
        {
            var config = GetMergedConfiguration();

            return config.AllGaltenixDbAttributes.Distinct();
        }

        private Maybe<IAttributeConfigurationPersisted> GetBestMatchingConfig(IEnumerable<ConfigMatchResult> allConfigsWithRelevantApplicableToLimitations)
        {
            var defaultConfigs = allConfigsWithRelevantApplicableToLimitations.Where(config => config.AttributeConfig.IsDefault).ToList();
            // Among default configurations, a match of type ObjectPath wins over other match
            // types. Within a tier, the first in enumeration order is taken.
            var mostApplicableDefaultConfigs = defaultConfigs.Where(result => result.MatchType == ConfigMatchType.ObjectPath).ToList();
            var bestMatch = mostApplicableDefaultConfigs.Any()
                ? mostApplicableDefaultConfigs.FirstOrDefault()
                : defaultConfigs.FirstOrDefault();

            // Reached when none of the matched configurations is marked IsDefault.
            if (bestMatch == null)
            {
                return Maybe<IAttributeConfigurationPersisted>.Nothing;
            }

            return Maybe.AThing(bestMatch.AttributeConfig);
        }

        private IEnumerable<ConfigMatchResult> GetRelevantConfigsForItemWithCategory(IHaveCategory item)
        {
            return CategoryConfigurationGroup
                .GetAllAppliccableAttributeConfigsFor(item, GetCategoryConfigurationGroups());
        }
    }
}
