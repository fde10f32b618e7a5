using System.Collections.Generic;
using System.Linq;
using Domain;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Concepts.ExternalDataSources.MatchResult.ResultTypes;
using Integration.Concepts.ExternalDataSources.Rooms;

namespace Integration.Concepts.ExternalDataSources.Occurrences
{
    /// <summary>
    /// One result per linked room (article) holding planned occurrences or model instances: a match
    /// when both sides hold as many, a quantity mismatch when not, planned-only or model-only when
    /// one side is empty. Model instances in a room (of a type) no project room (article) matches are
    /// unidentifiable; those in no room are matched outside any room. Planned occurrences whose room
    /// (article) the model lacks are planned-only.
    /// </summary>
    public class OccurrenceMatchFactory : IOccurrenceMatchFactory
    {
        public IEnumerable<IOccurrenceMatchResult> CreateOccurrenceMatches(Article article, IExternalArticle externalArticle, ISyncMatchResult<IExternalRoom, Room> roomMatches,
            IEnumerable<Occurrence> plannedOccurrences, IEnumerable<IInstanceGroupedForType> modelledInstances)
        {
            var planned = plannedOccurrences.ToList();
            var groups = modelledInstances.ToList();
            var result = new List<IOccurrenceMatchResult>();

            foreach (var linked in roomMatches.Linked)
            {
                var inRoom = planned.Where(o => o.RoomId == linked.GaltenixItem.Id).ToList();
                var instances = groups.Where(g => Equals(g.Room, linked.ExternalElement)).SelectMany(g => g.Instances).ToList();
                AddCompared(result, article, inRoom, linked.ExternalElement, instances);
            }

            var linkedRoomIds = roomMatches.Linked.Select(l => l.GaltenixItem.Id).ToList();
            foreach (var room in planned.Where(o => o.RoomId.HasValue && !linkedRoomIds.Contains(o.RoomId.Value)).GroupBy(o => o.RoomId))
                result.Add(new OccurrenceMatchResult(OccurrenceMatchResultType.NoOccurrenceMatch_PositionDataMissing, article, room, null, null));

            var unidentifiedRooms = roomMatches.AllOnlyExternalApplication.ToList();
            foreach (var group in groups.Where(g => g.Room != null && unidentifiedRooms.Contains(g.Room)))
                result.Add(new OccurrenceMatchResult(OccurrenceMatchResultType.NoOccurrenceMatch_UnidentifiableRoom, article, null, group.Room, group.Instances));

            var outsideRooms = groups.Where(g => g.Room == null).SelectMany(g => g.Instances).ToList();
            if (outsideRooms.Any())
                result.Add(new OccurrenceMatchResult(OccurrenceMatchResultType.NoOccurrenceMatch_MatchedNonRoom, article, planned.Where(o => !o.RoomId.HasValue), null, outsideRooms));

            return result;
        }

        public IEnumerable<IOccurrenceMatchResult> CreateOccurrenceMatches(Room room, IExternalRoom externalRoom, ISyncMatchResult<IExternalArticle, Article> articleMatches,
            IEnumerable<Occurrence> plannedOccurrences, IEnumerable<IInstanceGroupedForType> modelledInstances)
        {
            var planned = plannedOccurrences.ToList();
            var groups = modelledInstances.ToList();
            var result = new List<IOccurrenceMatchResult>();

            foreach (var linked in articleMatches.Linked)
            {
                var ofArticle = planned.Where(o => o.ArticleId == linked.GaltenixItem.Id).ToList();
                var instances = groups.Where(g => Equals(g.Article, linked.ExternalElement)).SelectMany(g => g.Instances).ToList();
                AddCompared(result, linked.GaltenixItem, ofArticle, externalRoom, instances);
            }

            var linkedArticleIds = articleMatches.Linked.Select(l => l.GaltenixItem.Id).ToList();
            foreach (var article in planned.Where(o => !linkedArticleIds.Contains(o.ArticleId)).GroupBy(o => o.ArticleId))
                result.Add(new OccurrenceMatchResult(OccurrenceMatchResultType.NoOccurrenceMatch_PositionDataMissing, article.First().Article, article, null, null));

            var unidentifiedArticles = articleMatches.AllOnlyExternalApplication.ToList();
            foreach (var group in groups.Where(g => unidentifiedArticles.Contains(g.Article)))
                result.Add(new OccurrenceMatchResult(OccurrenceMatchResultType.NoOccurrenceMatch_UnidentifiableArticle, null, null, externalRoom, group.Instances));

            return result;
        }

        private static void AddCompared(List<IOccurrenceMatchResult> result, Article article, List<Occurrence> planned, IExternalRoom externalRoom, List<IExternalOccurrence> instances)
        {
            if (!planned.Any() && !instances.Any())
                return;

            OccurrenceMatchResultType type;
            if (!instances.Any())
                type = OccurrenceMatchResultType.NoOccurrenceMatch_PositionDataMissing;
            else if (!planned.Any())
                type = OccurrenceMatchResultType.NoOccurrenceMatch_ConnectionToGaltenixMissing;
            else
                type = planned.Sum(o => o.Quantity) == instances.Count
                    ? OccurrenceMatchResultType.OccurrenceMatch
                    : OccurrenceMatchResultType.OccurrenceQuantityMismatch;

            result.Add(new OccurrenceMatchResult(type, article, planned, externalRoom, instances));
        }
    }
}
