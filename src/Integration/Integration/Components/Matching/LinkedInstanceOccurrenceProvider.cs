/*
 * Builds the linked instance occurrences for the selected system. Instances matched in that scope
 * are extended with article data, then room data, then system link data, and each fully extended
 * record is mapped to a LinkedInstanceOccurrence. The steps must keep this order, because the room
 * step's translate function produces InstanceWithRoomAndArticle from the article step's output.
 * The system step then produces the InstanceWithSystemAndRoomAndArticle that the mapper accepts.
 */
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Extensions;

namespace Integration.Concepts.Components.Matching
{
    public class LinkedInstanceOccurrenceProvider : ILinkedInstanceOccurrenceProvider<LinkedInstanceOccurrence>
    {
        /// <summary>
        /// Supplies the base instance matches that the other loaders extend.
        /// </summary>
        private readonly InstanceLinksProvider instancesInfoLoader;
        private readonly InstanceWithArticleLinksProvider articleInfoLoader;
        private readonly InstanceWithRoomLinksProvider roomInfoLoader;
        private readonly InstanceWithSystemLinksProvider systemInfoLoader;
        private readonly ISystemModelledVsPlannedProvider<SystemModelledVsPlanned> selectedSystemProvider;

        public LinkedInstanceOccurrenceProvider(
            InstanceLinksProvider instancesInfoLoader,
            InstanceWithArticleLinksProvider articleInfoLoader,
            InstanceWithRoomLinksProvider roomInfoLoader,
            InstanceWithSystemLinksProvider systemInfoLoader,
            ISystemModelledVsPlannedProvider<SystemModelledVsPlanned> selectedSystemProvider)
        {
            this.instancesInfoLoader = instancesInfoLoader;
            this.articleInfoLoader = articleInfoLoader;
            this.roomInfoLoader = roomInfoLoader;
            this.systemInfoLoader = systemInfoLoader;
            this.selectedSystemProvider = selectedSystemProvider;
        }


        /// <summary>
        /// Calculate match with 'Selected' system,
        /// </summary>
        public IEnumerable<LinkedInstanceOccurrence> GetWithinScope()
        {
            // The selected system pairs from the provider define the scope for matching.
            var selectedSystem = this.selectedSystemProvider.GetSelectedSystemLink().AsList();

            // One mapper serves every record; it holds no state.
            var mapper = new MapToLinkedInstanceOccurrence();
            var result = instancesInfoLoader
                .MatchInScope(selectedSystem)
                .AsList()
                .ExtendWith(articleInfoLoader)
                .AsList()
                .ExtendWith(roomInfoLoader, InstanceWithRoomAndArticle.TranslateFunc)
                .AsList()
                .ExtendWith(systemInfoLoader, InstanceWithSystemAndRoomAndArticle.TranslateFunc)
                .AsList()
                .Select(mapper.Translate);
            return result.AsList();
        }

    }

}
