using Integration.Concepts.ElementData;

namespace Integration.Concepts.Syncing
{
    /// <summary>
    /// Collects the values a sync moved, element by element.
    /// </summary>
    public interface ISyncDataResultCollector
    {
        void Add(IAttributeConfigurationElement element, AttributeConfigurationElementDirection direction, ElementValue value);
    }
}
