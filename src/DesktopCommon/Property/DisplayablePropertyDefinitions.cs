using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Controls.WPF.Property;
using Infrastructure.ORM;
using Infrastructure.Property.Model;

namespace Desktop.Common.Property
{
    /// <summary>The row definitions of properties providers.</summary>
    public static class DisplayablePropertyDefinitions
    {
        /// <summary>
        /// The definitions of the providers' rows the filter lets through, each once (by id); with
        /// several items (<paramref name="isMultiEdit"/>) only those every provider shows.
        /// </summary>
        public static Task<IReadOnlyCollection<IDisplayablePropertyDefinition>> GetPropertyDefinitionsAsync(IEnumerable<IDisplayablePropertiesProvider> providers,
            Func<IDisplayablePropertyDefinition, bool> filter, bool isMultiEdit, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var perProvider = providers.Select(provider => provider.GetDisplayablePropertiesGroupCollection().Definitions.Where(filter).ToList()).ToList();
            var definitions = perProvider.SelectMany(list => list);
            if (isMultiEdit)
                definitions = definitions.Where(definition => perProvider.All(list => list.Any(other => other.Id == definition.Id)));
            IReadOnlyCollection<IDisplayablePropertyDefinition> result = definitions.GroupBy(definition => definition.Id).Select(group => group.First()).ToList();
            return Task.FromResult(result);
        }

        /// <summary>The item attributes the providers' rows read and write.</summary>
        public static Task<HashSet<IAttributeDefinition>> GetAttributeDefinitionsAsync(IEnumerable<IDisplayablePropertiesProvider> providers, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult(providers.SelectMany(provider => provider.GetDisplayablePropertiesGroupCollection().Definitions)
                .OfType<IDisplayableAttributeDefinition>()
                .Select(definition => (IAttributeDefinition) definition.Definition)
                .ToHashSet());
        }
    }
}
