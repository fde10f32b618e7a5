/*
 * Pairs a modelled article with a planned article and answers whether the pair is unknown, whether
 * each side is present, and whether both are. The constructor puts an empty id and Unknown status
 * on both sides instead of null, so the checks below can call into either side without null tests.
 */
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.LinkedDataModel
{
    public class LinkedArticle
    {
        public LinkedArticle()
        {
            Modelled = new ModelledArticleInfo()
            {
                Id = ModelledArticleId.Empty,
                Status = RequestStatus.Unknown
            };
            Planned = new PlannedArticleInfo()
            {
                Id = PlannedArticleId.Empty,
                Status = RequestStatus.Unknown
            };
        }

        public IModelledArticle Modelled { get; set; }
        public IPlannedArticle Planned { get; set; }

        public bool IsUnknown()
        {
            return Modelled.IsUnknown() || Planned.IsUnknown();
        }

        public bool IsPlanned()
        {
            return !Planned.IsEmpty() && !Planned.IsUnknown();
        }

        public bool IsModelled()
        {
            // A side counts as present only when it is neither empty nor unknown, so an id with
            // Unknown status still reads as absent.
            return !Modelled.IsEmpty() && !Modelled.IsUnknown();
        }

        public bool IsLinked()
        {
            return IsPlanned() && IsModelled();
        }
    }
}
