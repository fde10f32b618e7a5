using System.Collections.Generic;

namespace Integration.Concepts
{
    /// <summary>
    /// Database items and external items sorted by their key values: linked pairs, items found
    /// on one side only, items with an empty key and items whose key is not unique.
    /// </summary>
    public interface ISyncMatchResult<TExternalElement, TDbItem>
    {
        IList<ILinkedItem<TExternalElement, TDbItem>> Linked { get; }

        int LinkedCount { get; }

        IList<TExternalElement> OnlyExternalApplication { get; }

        IList<TDbItem> OnlyGaltenix { get; }

        IList<TExternalElement> EmptyKeyParameterItemsExternalApplication { get; }

        IList<TDbItem> EmptyKeyParameterItemsGaltenix { get; }

        IList<TExternalElement> DuplicateKeyExternalApplication { get; }

        IList<TDbItem> DuplicateKeyGaltenix { get; }

        /// <summary>
        /// The external items with no database item: unmatched ones and those with an empty key.
        /// </summary>
        IEnumerable<TExternalElement> AllOnlyExternalApplication { get; }
    }
}
