/*
 * Builds the attribute configuration used when syncing an item that has a category. The persisted
 * configurations are grouped by the factory and filtered to those that apply to the item. If none
 * apply, the subclass's base configuration is returned unchanged. Otherwise the user's closest
 * matching default is looked up first, with a default configuration chosen here as the fallback.
 * The chosen configuration is then merged with the base by the supplied builder.
 */
using System.Collections.Generic;
using System.Linq;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Configurations.Providers;
using Integration.Concepts.Syntax;

namespace Frontend.Integration.AttributeConfiguration
{
    public abstract class CategoryAttributeConfigurationProvider : ICategoryAttributeConfigurationProvider
    {
        private readonly ICategoryUserPreferenceProvider userPreferenceProvider;
        private readonly ICategoryConfigurationGroupFactory groupFactory;

        protected CategoryAttributeConfigurationProvider(ICategoryUserPreferenceProvider userPreferenceProvider, ICategoryConfigurationGroupFactory groupFactory)
        {
            this.userPreferenceProvider = userPreferenceProvider;
            this.groupFactory = groupFactory;
        }

        public IAttributeConfigurationExtended GetAttributeConfigurationForSyncing(
            IHaveCategory externalItem,
            IEnumerable<IAttributeConfigurationPersisted> attributeConfigurations,
            IAttributeConfigurationBuilderRead attributeConfigurationBuilder)
        {
            var baseAttributeConfiguration = GetBaseAttributeConfiguration();
            // Materialised because the matches are enumerated again by the emptiness test, the
            // preference lookup and the fallback choice.
            var allConfigsWithRelevantApplicableToLimitations = GetRelevantConfigsForItemWithCategory(externalItem, attributeConfigurations).ToList();

            if (!allConfigsWithRelevantApplicableToLimitations.Any())
                return baseAttributeConfiguration;

            // The base configuration always goes into the merge list first, ahead of any chosen
            // configuration.
            var configsToBeMerged = new List<IAttributeConfigurationExtended> { baseAttributeConfiguration };

            var userDefault = userPreferenceProvider.GetClosestMatchingUserDefault(externalItem, allConfigsWithRelevantApplicableToLimitations.Select(match => match.AttributeConfig));

            if (!userDefault.HasValue)
                userDefault = GetBestMatchingConfig(allConfigsWithRelevantApplicableToLimitations);

            // Added only when a configuration was found; with neither a user default nor a
            // matching default, the builder merges the base alone.
            userDefault.DoMaybe(config => configsToBeMerged.Add(config));

            return attributeConfigurationBuilder.MergeConfigs(configsToBeMerged);
        }

        /// <summary>
        /// Picks among matches flagged IsDefault: the first with CategoryOnlyMatch wins, else the
        /// first default of any match type, else Nothing. For example, defaults [X,
        /// Y(CategoryOnlyMatch)] yield Y.
        /// </summary>
        private Maybe<IAttributeConfigurationPersisted> GetBestMatchingConfig(IEnumerable<ConfigMatchResult> allConfigsWithRelevantApplicableToLimitations)
        {
            var defaultConfigsThatMatch = allConfigsWithRelevantApplicableToLimitations.Where(c => c.AttributeConfig.IsDefault).ToList();
            var defaultWithCategoryOnlyMatch = defaultConfigsThatMatch.Where(result => result.MatchType == ConfigMatchType.CategoryOnlyMatch).ToList();
            var closestMatchWithCategory = defaultWithCategoryOnlyMatch.Any()
                ? defaultWithCategoryOnlyMatch.FirstOrDefault()
                : defaultConfigsThatMatch.FirstOrDefault();
            if (closestMatchWithCategory == null)
                return Maybe<IAttributeConfigurationPersisted>.Nothing;

            return Maybe.AThing(closestMatchWithCategory.AttributeConfig);
        }

        private IEnumerable<ConfigMatchResult> GetRelevantConfigsForItemWithCategory(IHaveCategory item, IEnumerable<IAttributeConfigurationPersisted> attributeConfigurations)
        {
            return CategoryConfigurationGroup.GetAllAppliccableAttributeConfigsFor(item, groupFactory.Build(attributeConfigurations));
        }

        /// <summary>
        /// Supplied by subclasses; it starts every result, including the case where nothing
        /// matches.
        /// </summary>
        protected abstract IAttributeConfigurationExtended GetBaseAttributeConfiguration();
    }
}
