using System;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.DataModel
{
    /// <summary>
    /// A planned (database) article, by its cache id.
    /// </summary>
    public class PlannedArticleInfo : IPlannedArticle
    {
        public PlannedArticleId Id { get; set; }

        public RequestStatus Status { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Without an id this stands for no planned article.
        /// </summary>
        public bool IsEmpty()
        {
            return Id == null || Id.IsEmpty();
        }

        public bool IsUnknown()
        {
            return Status == RequestStatus.Unknown;
        }

        /// <summary>
        /// Two planned articles are the same when their ids are.
        /// </summary>
        public bool Equals(IPlannedArticle other)
        {
            return other != null && Equals(Id, other.Id);
        }

        public override bool Equals(object obj)
        {
            return obj is IPlannedArticle other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }

        public override string ToString()
        {
            return Description ?? Convert.ToString(Id);
        }
    }
}
