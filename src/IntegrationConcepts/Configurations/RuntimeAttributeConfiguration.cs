using System.Collections.Generic;
using Infrastructure.Extensions;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// A configuration made for one run from elements that are already built (e.g. several
    /// configurations merged into one); never stored.
    /// </summary>
    public class RuntimeAttributeConfiguration : AttributeConfiguration
    {
        public RuntimeAttributeConfiguration(string name, List<IAttributeConfigurationElement> elements)
        {
            Name = name;
            Elements = elements;
            IsReadOnly = true;
            UpdateKeyConfigElement(elements.OnlyOrDefault(element => element.Direction == AttributeConfigurationElementDirection.Key));
            UpdateElementsBuilt(true);
        }
    }
}
