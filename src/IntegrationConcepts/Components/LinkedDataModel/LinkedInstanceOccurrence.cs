/*
 * Works out the article relationship status for a pair of a modelled link and a planned link.
 * ArticleStatus passes two checks into GetRelationshipStatus, which tests them in a fixed order.
 */
using Integration.Concepts.Components.Concepts;
using System;
using static Integration.Concepts.Components.Concepts.RelationshipStatus;

namespace Integration.Concepts.Components.LinkedDataModel
{
    public class LinkedInstanceOccurrence
    {
        public ModelledLink Modelled { get; set; }
        public PlannedLink Planned { get; set; }

        /// <summary>
        /// A mismatch means the planned article that the modelled side points to has a different id
        /// from the planned side's own planned article.
        /// </summary>
        public RelationshipStatus ArticleStatus => GetRelationshipStatus(ArticleInformationIsIncomplete, () => Modelled.Article.Planned.Id != Planned.Article.Planned.Id);
        
        private bool ArticleInformationIsIncomplete()
        {
            return Planned.Article.IsUnknown() || Modelled.Article.IsUnknown();
        }

        /// <summary>
        /// The order matters: both sides empty gives Error before incompleteness is checked, and
        /// Unknown wins over the one-sided results. For example, an empty planned occurrence with
        /// an unknown article yields Unknown, not ModelledOnly. isMismatch is called only once both
        /// sides are present.
        /// </summary>
        private RelationshipStatus GetRelationshipStatus(Func<bool> isIncomplete, Func<bool> isMismatch)
        {
            if (Planned.OccurrenceIsEmpty() && Modelled.InstanceIsEmpty())
            {
                return RelationshipStatus.Error;
            }

            if (isIncomplete())
            {
                return RelationshipStatus.Unknown;
            }

            if (Planned.OccurrenceIsEmpty())
            {
                return ModelledOnly;
            }

            if (Modelled.InstanceIsEmpty())
            {
                return PlannedOnly;
            }

            if (isMismatch())
            {
                return LinkedWithMismatch;
            }

            return Linked;
        }
    }
}
