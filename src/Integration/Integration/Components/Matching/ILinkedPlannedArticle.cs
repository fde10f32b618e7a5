/*
 * Planned article with its linked modelled article, equatable with any IPlannedArticle.
 */
using System;

namespace Integration.Concepts.Components.Matching
{
    public interface ILinkedPlannedArticle : IPlannedArticle, IIdentifiable, IEquatable<IPlannedArticle>
    {
        IModelledArticle LinkedTo { get; }
    }
}
