using System.Collections.Generic;
using Infrastructure.DynGUI;

namespace Desktop.Common.Property.Model
{
    /// <summary>Turns the groups of a properties provider into the DynGui element groups a property control draws.</summary>
    public interface IDynElementGroupBuilder
    {
        IList<IElementsGroup> GetGroups(IEnumerable<Frontend.Controls.WPF.Property.IDisplayablePropertiesGroup> groups);
    }
}
