using System.Collections.Generic;

namespace Integration.Concepts
{
    /// <summary>
    /// An item with a category path (e.g. its class, then its type) that configurations can be
    /// limited to.
    /// </summary>
    public interface IHaveCategory
    {
        IReadOnlyList<string> CategoryPath { get; }
    }
}
