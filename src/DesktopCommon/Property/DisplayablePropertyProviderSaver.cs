/*
 * Saves a set of displayable property providers and reports whether saving happened. A single
 * provider saves itself; with more than one, the whole list goes to the first provider's
 * SaveMultiple.
 */
using System.Collections.Generic;
using System.Linq;
using Frontend.Controls.WPF.Property;
using static Languages.Language;

namespace Desktop.Common.Property
{
    public class DisplayablePropertyProviderSaver
    {
        public bool Save(IEnumerable<IDisplayablePropertiesProvider> providers)
        {
            var saved = false;
            // The sequence is materialized once, so Count and First do not enumerate it twice. At
            // least one provider is required, because First throws on an empty list.
            var displayableProviders = providers as IList<IDisplayablePropertiesProvider> ?? providers.ToList();
            if (displayableProviders.Count == 1)
            {
                saved = displayableProviders.First().Save();
            }
            else
            {
                saved |= displayableProviders.First().SaveMultiple(displayableProviders);
            }

            return saved;
        }
    }
}
