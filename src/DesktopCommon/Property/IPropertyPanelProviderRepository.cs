using System.Collections.Generic;
using Desktop.Common.Property.Providers;

namespace Desktop.Common.Property
{
    /// <summary>The providers the property panes ask for a view model of the focused item type.</summary>
    public interface IPropertyPanelProviderRepository
    {
        IEnumerable<PropertyPanelTypeViewModelProviderBase> ViewModelProviders { get; }
    }
}
