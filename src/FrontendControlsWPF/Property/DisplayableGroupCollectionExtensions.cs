using System.Linq;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Property.Model;

namespace Frontend.Controls.WPF.Property
{
    public static class DisplayableGroupCollectionExtensions
    {
        /// <summary>
        /// The item type's own labelled attributes, a row each, in groups by their category (in
        /// the mapper's order).
        /// </summary>
        /// <summary>
        /// The groups both collections have (by category), each with the rows whose definitions
        /// (by id) both have, in this collection's order; groups left without rows are dropped.
        /// </summary>
        public static IDisplayablePropertiesGroupCollection Intersect(this IDisplayablePropertiesGroupCollection groups, IDisplayablePropertiesGroupCollection other)
        {
            var otherIds = other.Definitions.Select(definition => definition.Id).ToHashSet();
            var otherCategories = other.Groups.Select(group => group.Category).ToHashSet();
            var collection = new DisplayablePropertiesGroupCollection();
            foreach (var group in groups.Groups.Where(group => otherCategories.Contains(group.Category)))
            {
                var shared = new DisplayablePropertiesGroup(group.Category);
                foreach (var row in group.Rows)
                    shared.AddRow(row.Where(definition => otherIds.Contains(definition.Id)).ToArray());
                if (shared.Rows.Count > 0)
                    collection.AddGroup(shared);
            }
            return collection;
        }

        public static IDisplayablePropertiesGroupCollection DefaultDisplayableGroupCollection<T>(this IItemPropertyMapper<T> mapper)
            where T : DbParametricItem
        {
            var collection = new DisplayablePropertiesGroupCollection();
            var definitions = mapper.GetBaseProperties().Cast<IDisplayablePropertyDefinition>().Where(definition => !string.IsNullOrEmpty(definition.Label));
            foreach (var category in definitions.GroupBy(definition => definition.Category))
            {
                var group = new DisplayablePropertiesGroup(category.Key);
                foreach (var definition in category)
                    group.AddRow(definition);
                collection.AddGroup(group);
            }
            return collection;
        }
    }
}
