/*
 * Splits the selected attribute configurations into a base configuration with no applicable-to
 * limit and category-specific ones that carry a limit. It also picks the best category override
 * for an item. Null entries are ignored throughout.
 */
using Infrastructure.Extensions;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using System.Collections.Generic;
using System.Linq;


namespace AddIns.OccurrenceSync
{
  public class SingleSyncAttributeConfigurationSelection
  {
    public SingleSyncAttributeConfigurationSelection(IEnumerable<IAttributeConfigurationPersisted> selectedAttributeConfigurations)
    {
      SelectedAttributeConfigurations = selectedAttributeConfigurations;
    }


    public IEnumerable<IAttributeConfigurationPersisted> SelectedAttributeConfigurations { get; private set; }


    /// <summary>
    /// Not cached: each read filters SelectedAttributeConfigurations again.
    /// </summary>
    public IEnumerable<IAttributeConfigurationPersisted> CategorySpecificAttributeConfigurations => SelectedAttributeConfigurations.Where(config => config != null && config.HasApplicableToLimitation);
    /// <summary>
    /// When several unlimited configurations exist, the first in sequence order is used.
    /// </summary>
    public IAttributeConfigurationPersisted BaseConfig => SelectedAttributeConfigurations.FirstOrDefault(config => config != null && !config.HasApplicableToLimitation);

    public bool HasBaseConfigOverride => SelectedAttributeConfigurations.Any(config => config != null && !config.HasApplicableToLimitation);
    /// <summary>
    /// Null entries are skipped here, as in the other members.
    /// </summary>
    public bool HasCategoryConfigOverride => SelectedAttributeConfigurations.Any(config => config != null && config.HasApplicableToLimitation);


    /// <summary>
    /// Returns null when no category configuration matches, including when there are none, so the
    /// base config applies. Otherwise an Equal match beats a plain Match, and the first in order
    /// wins among equals. Example: NoMatch, Match, Equal gives the third config; NoMatch, Match
    /// gives the second.
    /// </summary>
    public IAttributeConfigurationPersisted GetBestOverrideFor(IHaveCategory item)
    {
      var matches = CategorySpecificAttributeConfigurations
        .Where(config => config != null)
        .Select(config => new {Config = config, MatchType = config.ApplicableTo.IsMatch(item)})
        .AsList();

      // When all applicable CategorySpecificConfigs does NOT MATCH use the base config
      if (matches.All(match => match.MatchType == ConfigMatchType.NoMatch))
      {
        return null;
      }

      // If there is none that are equal then fix on a match/partial match
      if (!matches.Any(match => match.MatchType == ConfigMatchType.Equal))
      {
        // First requires at least one entry whose type is exactly Match here; with none it throws.
        return matches.First(match => match != null && match.MatchType == ConfigMatchType.Match).Config;
      }

      return matches.First(match => match.MatchType == ConfigMatchType.Equal).Config;
    }
  }
}
