/*
 * A planned article that exposes its linked modelled article and can be compared for equality with
 * other planned articles.
 */
using Integration.Concepts.Components.DataModel;
using System;

namespace Integration.Concepts.Components.Matching
{
    public interface ILinkedPlannedArticle : IPlannedArticle, IIdentifiable, IEquatable<IPlannedArticle>
    {
        IModelledArticle LinkedTo { get; }
    }
}
