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
