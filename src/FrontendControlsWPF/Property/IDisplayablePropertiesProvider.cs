using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.ORM;

namespace Frontend.Controls.WPF.Property
{
    /// <summary>
    /// Supplies the property groups of the item it is loaded with, and the rules
    /// (<see cref="PropertyActions"/>) between its rows.
    /// </summary>
    public interface IDisplayablePropertiesProvider
    {
        /// <summary>The rules between the rows; null when the provider has none yet.</summary>
        IList<IPropertyAction> PropertyActions { get; }

        /// <summary>What the pane shows as the loaded item's name (empty for none).</summary>
        string Label => string.Empty;

        /// <summary>True while the loaded item is not stored yet.</summary>
        bool IsNew { get; }

        void Load(DbParametricItem item);

        IDisplayablePropertiesGroupCollection GetDisplayablePropertiesGroupCollection();

        /// <summary>Writes the loaded item's edited values; false when nothing was stored.</summary>
        bool Save();

        /// <summary>Writes the items of all the providers (of this provider's kind) together.</summary>
        bool SaveMultiple(IEnumerable<IDisplayablePropertiesProvider> providers);

        /// <summary>The asynchronous form of <see cref="Save"/>.</summary>
        Task<bool> SaveAsync(CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult(Save());
        }

        /// <summary>The asynchronous form of <see cref="SaveMultiple"/>.</summary>
        Task<bool> SaveMultipleAsync(IEnumerable<IDisplayablePropertiesProvider> providers, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult(SaveMultiple(providers));
        }
    }
}
