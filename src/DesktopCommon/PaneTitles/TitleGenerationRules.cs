using System.Collections.Generic;
using System.Linq;
using Domain.Services.Filter;

namespace Desktop.Common.PaneTitles
{
    /// <summary>
    /// Names a selection by its items' texts: one item by its own, several (where the pane shows
    /// several) joined by commas, otherwise the first; a search by its text.
    /// </summary>
    public class TitleGenerationRules : ITitleGenerationRules
    {
        public string GetSelectionTitle<T>(IReadOnlyCollection<T> selection, SupportsMultiSelection supportsMultiSelection)
        {
            var names = selection?.Where(item => item != null).Select(item => item.ToString()).ToList();
            if (names == null || names.Count == 0)
                return null;

            return supportsMultiSelection == SupportsMultiSelection.Yes ? string.Join(", ", names) : names[0];
        }

        public string GetSearchTitle(ISearch search) => search?.ToString();
    }
}
