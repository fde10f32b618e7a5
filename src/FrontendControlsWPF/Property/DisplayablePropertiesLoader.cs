using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.Property.Model;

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

        /// <summary>
        /// Reads the attributes of the providers' rows the items do not hold yet; gives the items
        /// still in the database (new items have nothing stored and are not given back).
        /// </summary>
        public Task<List<T>> PreloadAsync(IReadOnlyCollection<T> items, IEnumerable<IDisplayablePropertiesProvider> providers, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var stored = items.Where(item => !item.IsNew).ToList();
            var missing = AttributesOf(providers)
                .Where(attribute => stored.Any(item => !item.HasAttribute(attribute)))
                .ToList();
            return Task.FromResult(builder.Reload(stored, missing, null));
        }

        /// <summary>
        /// Reads all the attributes of the providers' rows again; gives the items still in the
        /// database.
        /// </summary>
        public Task<List<T>> LoadAsync(IReadOnlyCollection<T> items, IEnumerable<IDisplayablePropertiesProvider> providers, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var stored = items.Where(item => !item.IsNew).ToList();
            return Task.FromResult(builder.Reload(stored, AttributesOf(providers).ToList(), null));
        }

        private static IEnumerable<AttributeDefinition> AttributesOf(IEnumerable<IDisplayablePropertiesProvider> providers) =>
            providers.SelectMany(provider => provider.GetDisplayablePropertiesGroupCollection().Definitions)
                .OfType<IDisplayableAttributeDefinition>()
                .SelectMany(definition => definition.Definition.ToDbAttributes())
                .Distinct()
                .Cast<AttributeDefinition>();
    }
}
