using System.Collections.Generic;
using System.Linq;
using Infrastructure.Property.Model;

namespace Frontend.Controls.WPF.Property
{
    /// <summary>
    /// Groups in the order they are added.
    /// </summary>
    public class DisplayablePropertiesGroupCollection : IDisplayablePropertiesGroupCollection
    {
        private readonly List<IDisplayablePropertiesGroup> groups = new List<IDisplayablePropertiesGroup>();

        public IEnumerable<IDisplayablePropertiesGroup> Groups => groups;

        public IEnumerable<IDisplayablePropertyDefinition> Definitions => groups.SelectMany(g => g.Rows).SelectMany(r => r);

        public void AddGroup(IDisplayablePropertiesGroup group)
        {
            groups.Add(group);
        }
    }
}
