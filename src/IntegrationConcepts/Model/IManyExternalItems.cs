using System.Collections.Generic;

namespace Integration.Concepts.Model
{
    /// <summary>
    /// An external item that stands for several objects of the external model (an article for the
    /// objects sharing its key value).
    /// </summary>
    public interface IManyExternalItems : IExternalItem
    {
        /// <summary>The ids of the objects it stands for.</summary>
        IEnumerable<string> Ids { get; }
    }
}
