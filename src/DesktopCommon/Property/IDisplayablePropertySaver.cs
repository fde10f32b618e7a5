using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Controls.WPF.Property;

namespace Desktop.Common.Property
{
    /// <summary>Stores the edited items of a property pane.</summary>
    public interface IDisplayablePropertySaver
    {
        /// <summary>Saves the providers' items; false when the save was refused.</summary>
        Task<bool> SaveAsync(IReadOnlyCollection<IDisplayablePropertiesProvider> propertiesProviders, CancellationToken cancellationToken = default);
    }
}
