using System.Collections.Generic;
using System.Linq;
using Frontend.Controls.WPF.Property;
using Infrastructure.Property.Model;

namespace Desktop.Common.Property
{
    /// <summary>Which row definitions several edited items share.</summary>
    public static class PropertyDefinitionFiltering
    {
        /// <summary>The definitions (by id) every provider's groups hold, in the first provider's order.</summary>
        public static IReadOnlyCollection<IDisplayablePropertyDefinition> ComputeIntersection(IDictionary<IDisplayablePropertiesProvider, IDisplayablePropertiesGroupCollection> providersAndGroups)
        {
            var collections = providersAndGroups.Values.Select(groups => groups.Definitions.ToList()).ToList();
            if (collections.Count == 0)
                return new List<IDisplayablePropertyDefinition>();

            var others = collections.Skip(1).Select(list => list.Select(definition => definition.Id).ToHashSet()).ToList();
            return collections[0].Where(definition => others.All(ids => ids.Contains(definition.Id)))
                .GroupBy(definition => definition.Id).Select(group => group.First()).ToList();
        }

        /// <summary>True when both name the same definitions (by id) in the same order.</summary>
        public static bool DefinitionsMatch(IEnumerable<IDisplayablePropertyDefinition> shown, IReadOnlyCollection<IDisplayablePropertyDefinition> definitions)
        {
            return shown != null && shown.Select(definition => definition.Id).SequenceEqual(definitions.Select(definition => definition.Id));
        }
    }
}
