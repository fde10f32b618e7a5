/*
 * Planned article with a typed id, a status and a description, identifiable and equatable to other
 * planned articles.
 */
using System;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components
{
    public interface IPlannedArticle : IIdentifiable, IEquatable<IPlannedArticle>
    {
        PlannedArticleId Id { get; }
        RequestStatus Status { get; }
        string Description { get; }
    }
}
