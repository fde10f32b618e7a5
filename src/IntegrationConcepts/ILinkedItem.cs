using System.Collections.Generic;

namespace Integration.Concepts
{
    /// <summary>
    /// A database item with the external item (or, one to many, the external items) it belongs
    /// to, and how they were found.
    /// </summary>
    public interface ILinkedItem<TExternalItem, TDbItem>
    {
        TDbItem GaltenixItem { get; set; }

        TExternalItem ExternalElement { get; set; }

        IEnumerable<TExternalItem> ExternalElements { get; set; }

        IEnumerable<TExternalItem> AllExternalItems { get; }

        LinkedItemStates State { get; set; }

        string StateLabel { get; }
    }
}
