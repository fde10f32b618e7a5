namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// A configuration whose applicable-to limitation fits an item, and how well it fits.
    /// </summary>
    public class ConfigMatchResult
    {
        public ConfigMatchResult(IAttributeConfigurationPersisted attributeConfig, ConfigMatchType matchType)
        {
            AttributeConfig = attributeConfig;
            MatchType = matchType;
        }

        public IAttributeConfigurationPersisted AttributeConfig { get; }

        public ConfigMatchType MatchType { get; }
    }
}
