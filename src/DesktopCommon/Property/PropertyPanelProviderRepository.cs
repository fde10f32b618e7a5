using System.Collections.Generic;
using System.Linq;
using Infrastructure.TypeDiscovery;
using Desktop.Common.Property.Providers;

namespace Desktop.Common.Property
{
    /// <summary>Every property panel provider of the program, made once by the container.</summary>
    public class PropertyPanelProviderRepository : IPropertyPanelProviderRepository
    {
        public PropertyPanelProviderRepository(IInstancesOf<PropertyPanelTypeViewModelProviderBase> providers)
        {
            ViewModelProviders = providers.ToList();
        }

        public IEnumerable<PropertyPanelTypeViewModelProviderBase> ViewModelProviders { get; }
    }
}
