/*
 * Planned occurrence extended with its linked article, equatable with any IPlannedOccurrence.
 */
using System;

namespace Integration.Concepts.Components.Matching
{
    public interface IPlannedOccurrenceWithExtraInfo : IPlannedOccurrence, IIdentifiable, IEquatable<IPlannedOccurrence>
    {
        ILinkedPlannedArticle Article { get; }
    }
}
