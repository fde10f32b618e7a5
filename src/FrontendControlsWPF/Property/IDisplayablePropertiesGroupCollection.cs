using System.Collections.Generic;
using Infrastructure.Property.Model;

namespace Frontend.Controls.WPF.Property
{
    /// <summary>
    /// The groups of a property pane and, flat, the definitions of all their rows.
    /// </summary>
    public interface IDisplayablePropertiesGroupCollection
    {
        IEnumerable<IDisplayablePropertiesGroup> Groups { get; }

        IEnumerable<IDisplayablePropertyDefinition> Definitions { get; }
    }
}
