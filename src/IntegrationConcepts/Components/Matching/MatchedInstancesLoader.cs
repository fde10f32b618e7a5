/*
 * Loads instances matched within a caller-supplied planned and modelled scope and enriches them
 * with article, room and system links. Unlike LinkedInstanceOccurrenceProvider, it does not ask
 * for the selected systems. It also matches through InstanceLinksProviderOneWayFromModel instead
 * of InstanceLinksProvider. The remaining steps are the same: three ExtendWith calls followed by
 * translation into LinkedInstanceOccurrence.
 */
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Extensions;
using Integration.Concepts.Components.DataModel;
using Integration.Concepts.Components.LinkedDataModel;
using Integration.Concepts.Components.Scoping;

namespace Integration.Concepts.Components.Matching
{
    public class MatchedInstancesLoader : ILoadAndMatchInstancesWithRelatedItems
    {
        private readonly InstanceLinksProviderOneWayFromModel instancesInfoLoader;
        private readonly InstanceWithArticleLinksProvider articleInfoLoader;
        private readonly InstanceWithRoomLinksProvider roomInfoLoader;
        private readonly InstanceWithSystemLinksProvider systemInfoLoader;

        public MatchedInstancesLoader(InstanceLinksProviderOneWayFromModel instancesInfoLoader,
            InstanceWithArticleLinksProvider articleInfoLoader, InstanceWithRoomLinksProvider roomInfoLoader,
            InstanceWithSystemLinksProvider systemInfoLoader)
        {
            this.instancesInfoLoader = instancesInfoLoader;
            this.articleInfoLoader = articleInfoLoader;
            this.roomInfoLoader = roomInfoLoader;
            this.systemInfoLoader = systemInfoLoader;
        }

        public IEnumerable<LinkedInstanceOccurrence> LoadAndMatchInScope(IPlannedAndModelledScopeOf<PlannedOccurrenceInfo, ModelledInstanceInfo> scope)
        {
            var converter = new MapToLinkedInstanceOccurrence();

            // The scope is passed straight to the one-way matcher. Changing the extension order
            // would mismatch the TranslateFunc types, which are named for the
            // article-then-room-then-system build-up.
            return instancesInfoLoader.MatchInScope(scope)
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
