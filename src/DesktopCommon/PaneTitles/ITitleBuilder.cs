/*
 * Exposes a pane Title that is updated from a selection or a search, and can clear each part
 * separately.
 */
using Domain.Services.Filter;

namespace Desktop.Common.PaneTitles
{
    public interface ITitleBuilder
    {
        Title Title { get; }

        void UpdateSelectionTitleBasedOn<T>(System.Collections.Generic.IEnumerable<T> selection);
        void UpdateSearchTitleFor(ISearch search);

        void ClearSearchTitle();

        void ClearSelectionTitle();
    }

}
