namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// Whether a configuration must have a key element.
    /// </summary>
    public enum AttributeConfigurationKeyOption
    {
        None,

        /// <summary>
        /// Exactly one key element.
        /// </summary>
        Definitive
    }
}
