using System.Collections.Generic;
using System.Linq;

namespace Integration.Concepts
{
    public class SyncMatchResult<TExternalElement, TDbItem> : ISyncMatchResult<TExternalElement, TDbItem>
    {
        public IList<ILinkedItem<TExternalElement, TDbItem>> Linked { get; } = new List<ILinkedItem<TExternalElement, TDbItem>>();

        public int LinkedCount => Linked.Count;

        public IList<TExternalElement> OnlyExternalApplication { get; } = new List<TExternalElement>();

        public IList<TDbItem> OnlyGaltenix { get; } = new List<TDbItem>();

        public IList<TExternalElement> EmptyKeyParameterItemsExternalApplication { get; } = new List<TExternalElement>();

        public IList<TDbItem> EmptyKeyParameterItemsGaltenix { get; } = new List<TDbItem>();

        public IList<TExternalElement> DuplicateKeyExternalApplication { get; } = new List<TExternalElement>();

        public IList<TDbItem> DuplicateKeyGaltenix { get; } = new List<TDbItem>();

        public IEnumerable<TExternalElement> AllOnlyExternalApplication => OnlyExternalApplication.Concat(EmptyKeyParameterItemsExternalApplication);
    }
}
