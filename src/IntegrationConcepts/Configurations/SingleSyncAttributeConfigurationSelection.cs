/*
 * Holds the attribute configurations selected for a sync and splits them by applicability
 * limitation. Configurations without a limitation act as the base, and limited ones act as
 * category overrides. Null entries are skipped everywhere, and each property read enumerates the
 * sequence again.
 */
using Domain.Model.Spaces;
using Infrastructure.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace Integration.Concepts.Configurations
{
    public class SingleSyncAttributeConfigurationSelection
    {
        public SingleSyncAttributeConfigurationSelection(IEnumerable<IAttributeConfigurationPersisted> selectedAttributeConfigurations)
        {
            SelectedAttributeConfigurations = selectedAttributeConfigurations;
        }

        public IEnumerable<IAttributeConfigurationPersisted> SelectedAttributeConfigurations { get; private set; }

        public IEnumerable<IAttributeConfigurationPersisted> CategorySpecificAttributeConfigurations
        {
            get
            {
                return SelectedAttributeConfigurations.Where(config => config != null && config.HasApplicableToLimitation);
            }
        }

        public IAttributeConfigurationPersisted BaseConfig
        {
            get
            {
                // If several unlimited configs exist, only the first in sequence order is
                // returned, and null if there are none.
                return SelectedAttributeConfigurations.FirstOrDefault(config => config != null && !config.HasApplicableToLimitation);
            }
        }

        public bool HasBaseConfigOverride
        {
            get
            {
                return SelectedAttributeConfigurations.Any(config => config != null && !config.HasApplicableToLimitation);
            }
        }

        public bool HasCategoryConfigOverride
        {
            get
            {
                return SelectedAttributeConfigurations.Any(config => config != null && config.HasApplicableToLimitation);
            }
        }

        /// <summary>
        /// Tests each category-specific config against the item once. An exact match beats a parent
        /// match, and among equal matches the earliest config wins.
        /// </summary>
        public IAttributeConfigurationPersisted GetBestOverrideFor(IHaveCategory item)
        {
            var matches = CategorySpecificAttributeConfigurations
                .Where(config => config != null)
                .Select(config => new { Config = config, MatchType = config.ApplicableTo.IsMatch(item) }).AsList();

            // An empty list also returns null here, because All is true when there are no
            // elements.
            if (matches.All(match => match.MatchType == ConfigMatchType.None))
                return null;
            else if (!matches.Any(match => match.MatchType == ConfigMatchType.Exact))
                return matches.First(match => match != null && match.MatchType == ConfigMatchType.MatchesParent).Config;
            else
                return matches.First(match => match.MatchType == ConfigMatchType.Exact).Config;
        }
    }
}
