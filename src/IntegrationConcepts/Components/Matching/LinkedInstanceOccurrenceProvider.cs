/*
 * Builds linked instance occurrences for the systems currently selected. The selected
 * modelled-vs-planned system links are fetched and used as the matching scope. The matched
 * instances are then extended in turn with article, room and system links, and each result is
 * translated into a LinkedInstanceOccurrence. MatchedInstancesLoader runs the same chain, but
 * takes its scope from the caller.
 */
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Extensions;
using Integration.Concepts.Components.LinkedDataModel;

namespace Integration.Concepts.Components.Matching
{
    public class LinkedInstanceOccurrenceProvider : ILinkedInstanceOccurrenceProvider<LinkedInstanceOccurrence>
    {
        private readonly InstanceLinksProvider instancesInfoLoader;
        private readonly InstanceWithArticleLinksProvider articleInfoLoader;
        private readonly InstanceWithRoomLinksProvider roomInfoLoader;
        private readonly InstanceWithSystemLinksProvider systemInfoLoader;
        private readonly ISystemModelledVsPlannedProvider<SystemModelledVsPlanned> selectedSystemProvider;

        public LinkedInstanceOccurrenceProvider(InstanceLinksProvider instancesInfoLoader, InstanceWithArticleLinksProvider articleInfoLoader,
            InstanceWithRoomLinksProvider roomInfoLoader, InstanceWithSystemLinksProvider systemInfoLoader,
            ISystemModelledVsPlannedProvider<SystemModelledVsPlanned> selectedSystemProvider)
        {
            this.instancesInfoLoader = instancesInfoLoader;
            this.articleInfoLoader = articleInfoLoader;
            this.roomInfoLoader = roomInfoLoader;
            this.systemInfoLoader = systemInfoLoader;
            this.selectedSystemProvider = selectedSystemProvider;
        }

        public IEnumerable<LinkedInstanceOccurrence> GetWithinScope()
        {
            // A new converter is created on each call.
            var converter = new MapToLinkedInstanceOccurrence();

            // The selection is read again on every call, so the result follows whatever systems
            // are selected at that moment.
            var systemModelledVsPlanneds = selectedSystemProvider.GetSelectedSystemLink().AsList();
            // Room and system extensions each get the TranslateFunc of the type named after the
            // data collected so far. The order article, room, system matches those type names.
            return instancesInfoLoader.MatchInScope(systemModelledVsPlanneds)
                .AsList()
                .ExtendWith(articleInfoLoader)
                .ExtendWith(roomInfoLoader, InstanceWithRoomAndArticle.TranslateFunc)
                .ExtendWith(systemInfoLoader, InstanceWithSystemAndRoomAndArticle.TranslateFunc)
                .AsList()
                .Select(converter.Translate)
                .AsList();
        }
    }
}
