using System.Collections.Generic;
using Infrastructure.Property.Model;

namespace Frontend.Controls.WPF.Property
{
    /// <summary>
    /// A titled group of a property pane; each row holds one or more definitions shown side by side.
    /// </summary>
    public interface IDisplayablePropertiesGroup
    {
        string Category { get; }

        IReadOnlyList<IReadOnlyList<IDisplayablePropertyDefinition>> Rows { get; }
    }
}
