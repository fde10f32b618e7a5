/*
 * A planned occurrence that can be compared with other planned occurrences and exposes its article
 * together with that article's modelled link.
 */
using Integration.Concepts.Components.DataModel;
using System;

namespace Integration.Concepts.Components.Matching
{
    public interface IPlannedOccurrenceWithExtraInfo : IPlannedOccurrence, IIdentifiable, IEquatable<IPlannedOccurrence>
    {
        ILinkedPlannedArticle Article { get; }
    }
}
