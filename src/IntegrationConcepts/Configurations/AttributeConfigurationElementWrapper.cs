namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// An element that a built-in configuration added in code.
    /// </summary>
    public class AttributeConfigurationElementWrapper
    {
        public AttributeConfigurationElementWrapper(AttributeConfigurationElement element)
        {
            Element = element;
        }

        public AttributeConfigurationElement Element { get; }
    }
}
