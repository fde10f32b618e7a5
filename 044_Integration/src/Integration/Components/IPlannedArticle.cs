using System;
using Integration.Components.Concepts;

namespace Integration.Components
{
    /// <summary>
    /// Unlike IModelledArticle, planned articles also implement IEquatable.
    /// </summary>
    public interface IPlannedArticle : IIdentifiable, IEquatable<IPlannedArticle>
    {
        PlannedArticleId Id { get; }
        RequestStatus Status { get; }
        string Description { get; }
    }
}
