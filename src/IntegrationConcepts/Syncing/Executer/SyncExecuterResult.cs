using System.Collections.Generic;

namespace Integration.Concepts.Syncing.Executer
{
    /// <summary>
    /// What a sync run changed in the database besides values: the items it created (with the
    /// external item each was made from) and the items it deleted.
    /// </summary>
    public class SyncExecuterResult<TExternalElement, TDbItem>
    {
        public IList<ILinkedItem<TExternalElement, TDbItem>> AddedToGaltenix { get; } = new List<ILinkedItem<TExternalElement, TDbItem>>();

        public IList<TDbItem> DeletedFromGaltenix { get; } = new List<TDbItem>();
    }
}
