using System.Collections.Generic;
using System.Linq;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;

namespace Frontend.Controls.WPF.Property
{
    /// <summary>
    /// Reads from the database the attributes a properties pane shows that the items do not hold
    /// yet; attributes already held (edited ones too) are left as they are.
    /// </summary>
    public class DisplayablePropertiesLoader<T> where T : DbParametricItem
    {
        private readonly IDbItemBuilder<T> builder;

        public DisplayablePropertiesLoader(IDbItemBuilder<T> builder)
        {
            this.builder = builder;
        }

        /// <summary>
        /// Loads the missing attributes of the stored items; false when one of them is no longer
        /// in the database. New items have nothing to read.
        /// </summary>
        public bool Load(IReadOnlyCollection<T> items, IEnumerable<IAttributeDefinition> definitions)
        {
            var stored = items.Where(item => !item.IsNew).ToList();
            var missing = definitions.SelectMany(definition => definition.ToDbAttributes()).Distinct()
                .Where(attribute => stored.Any(item => !item.HasAttribute(attribute)))
                .Cast<AttributeDefinition>()
                .ToList();
            return missing.Count == 0 || builder.Reload(stored, missing);
        }
    }
}
