using System.Collections.Generic;
using Domain.Services.Filter;

namespace Desktop.Common.PaneTitles
{
    /// <summary>How the selection and search parts of a pane's title are worded.</summary>
    public interface ITitleGenerationRules
    {
        /// <summary>The selection part of a title; null for an empty selection.</summary>
        string GetSelectionTitle<T>(IReadOnlyCollection<T> selection, SupportsMultiSelection supportsMultiSelection);

        /// <summary>The search part of a title; null for no search.</summary>
        string GetSearchTitle(ISearch search);
    }
}
