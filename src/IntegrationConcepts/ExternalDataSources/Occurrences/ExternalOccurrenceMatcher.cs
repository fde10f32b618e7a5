/*
 * For each linked article or linked room, reads its occurrences from galteNix and from the model,
 * gathers galteNix candidates of the other kind (rooms for an article, articles for a room),
 * matches them to the model ones and passes the matches with both occurrence lists to the match
 * factory. Candidates come from a database query filtered by key values read from the model items,
 * joined with items already found in galteNix occurrences. Results from all linked items are
 * appended in input order. Model reads and matching require a connected external data source.
 */
using Domain;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using System.Linq;
using System.Collections.Generic;
using Domain.Services;
using Infrastructure.Extensions;
using Integration.Concepts.ConnectionStatus;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Concepts.ExternalDataSources.MatchResult;
using Integration.Concepts.ExternalDataSources.MatchResult.ResultTypes;
using Integration.Concepts.ExternalDataSources.Rooms;

namespace Integration.Concepts.ExternalDataSources.Occurrences
{
    /// <summary>
    /// Matches occurrences (article placements in rooms) between galteNix and the model, either per
    /// linked article or per linked room.
    /// </summary>
    internal sealed class ExternalOccurrenceMatcher : IExternalOccurrenceMatcher
    {
        private readonly IArticleOccurrenceService occurrenceService;
        private readonly IDbItemBuilderFactory dbItemMapperBuilderFactory;
        private readonly RoomsMatchFilterStore roomsMatchFilterStore;
        private readonly ArticlesMatchFilterStore articlesMatchFilterStore;
        private readonly ExternalRoomMatcher externalRoomMatcher;
        private readonly IProject project;
        private readonly ExternalArticleMatcher externalArticleMatcher;
        private readonly IOccurrenceMatchFactory matchFactory;
        private readonly IExternalOccurrenceProvider externalOccurrenceProvider;
        private readonly IIfcConfigurationProvider configurationProvider;

        public ExternalOccurrenceMatcher(
            IProject project,
            IArticleOccurrenceService occurrenceService,
            IDbItemBuilderFactory dbItemMapperBuilderFactory,
            RoomsMatchFilterStore roomsMatchFilterStore,
            ArticlesMatchFilterStore articlesMatchFilterStore,
            ExternalRoomMatcher externalRoomMatcher,
            ExternalArticleMatcher externalArticleMatcher,
            IOccurrenceMatchFactory matchFactory,
            IExternalOccurrenceProvider externalOccurrenceProvider,
            IIfcConfigurationProvider configurationProvider)
        {
            this.project = project;
            this.externalArticleMatcher = externalArticleMatcher;
            this.occurrenceService = occurrenceService;
            this.dbItemMapperBuilderFactory = dbItemMapperBuilderFactory;
            this.roomsMatchFilterStore = roomsMatchFilterStore;
            this.articlesMatchFilterStore = articlesMatchFilterStore;
            this.externalRoomMatcher = externalRoomMatcher;
            this.matchFactory = matchFactory;
            this.externalOccurrenceProvider = externalOccurrenceProvider;
            this.configurationProvider = configurationProvider;
        }

        public IEnumerable<IOccurrenceMatchResult> GetMatchedOccurrences(IEnumerable<ILinkedItem<IExternalArticle, Article>> linkedArticles, IEnumerable<IAttributeDefinition> articleAttributeDefinitions)
        {
            // A null or empty input throws instead of producing an empty result.
            linkedArticles.ThrowIfNullOrEmpty(nameof(linkedArticles));

            var linkedArticlesList = linkedArticles.AsList();
            var result = new List<IOccurrenceMatchResult>();
            var articleDefinitionsList = articleAttributeDefinitions.AsList();

            foreach (var linkedArticle in linkedArticlesList)
            {
                // Occurrences are read one linked article at a time, so n articles cost n galteNix
                // queries and n model reads.
                var occurrencesInGaltenix = occurrenceService.GetOccurrencesWithRoomFor(project, new List<Article> {linkedArticle.GaltenixItem}, articleDefinitionsList).AsList();
                var occurrencesInModel = externalOccurrenceProvider.GetOccurrences(linkedArticle.ExternalElement).AsList();
                // These model rooms feed both the key filter for the database query and the room
                // matcher.
                var roomsInModel = occurrencesInModel.GetNonNullDistinctRooms().AsList();
                // Candidate rooms are those whose key matches a model room plus rooms already
                // holding this article in galteNix, so rooms that lost the article in the model
                // still take part; both reads give their own objects, so a room is taken once by id.
                var allGaltenixRooms = GetMatchingGaltenixRooms(roomsInModel, articleDefinitionsList)
                                        .AsList()
                                        .Union(occurrencesInGaltenix.Where(o => o.Room != null)
                                                                  .Select(o => o.Room))
                                        .GroupBy(r => r.Id)
                                        .Select(g => g.First());

                // The room matcher checks both inputs for distinctness and nullness, which the
                // grouping by id above is there to serve.
                var roomMatches = externalRoomMatcher.GetMatches(allGaltenixRooms, roomsInModel);

                roomMatches.ThrowIfNull(nameof(roomMatches));

                // The factory receives this article's room matches together with both occurrence
                // lists, and everything it returns is added to the result.
                result.AddRange(matchFactory.CreateOccurrenceMatches(linkedArticle.GaltenixItem, linkedArticle.ExternalElement, roomMatches, occurrencesInGaltenix, occurrencesInModel));
            }

            return result;
        }

        /// <summary>
        /// Mirrors the article overload but works per linked room and matches articles instead of
        /// rooms.
        /// </summary>
        public IEnumerable<IOccurrenceMatchResult> GetMatchedOccurrences(IEnumerable<ILinkedItem<IExternalRoom, Room>> linkedRooms, IEnumerable<IAttributeDefinition> articleAttributeDefinitions)
        {
            linkedRooms.ThrowIfNullOrEmpty(nameof(linkedRooms));

            var linkedRoomList = linkedRooms.AsList();

            var occurrenceResults = new List<IOccurrenceMatchResult>();
            // The article key definition is added so that galteNix articles read here carry the
            // key needed for matching; Union keeps a single copy if the caller's list already
            // holds it.
            var keyDefinition = configurationProvider.GetCurrentArticleAttributeConfiguration()
                                                     .KeyAttributeDefinition.GaltenixAttributeDefinition;
            var attributeDefinitions = articleAttributeDefinitions.Union(new[] {keyDefinition})
                                                                  .AsList();

            foreach (var linkedRoom in linkedRoomList)
            {
                var occurrencesInGaltenix = occurrenceService.GetOccurrencesWithArticleFor(project, new List<Room> {linkedRoom.GaltenixItem}, attributeDefinitions);

                var occurrencesInModel = externalOccurrenceProvider.GetOccurrences(linkedRoom.ExternalElement).AsList();
                var articlesInModel = occurrencesInModel.Select(x => x.Article).AsList();
                var galtenixOccurrencesArticles = occurrencesInGaltenix.Select(x => x.Article);
                // Candidate articles are those matching a model key value plus articles already
                // placed in this room in galteNix, so articles removed from the room in the model
                // still take part.
                var allGaltenixArticles = GetMatchingGaltenixArticles(articlesInModel, attributeDefinitions)
                                       .Union(galtenixOccurrencesArticles);

                var articleMatches = externalArticleMatcher.GetMatches(allGaltenixArticles, articlesInModel);

                var currentRoomOccurrenceMatches = matchFactory.CreateOccurrenceMatches(linkedRoom.GaltenixItem, linkedRoom.ExternalElement, articleMatches, occurrencesInGaltenix, occurrencesInModel);

                occurrenceResults.AddRange(currentRoomOccurrenceMatches);
            }

            return occurrenceResults;
        }

        /// <summary>
        /// Returns galteNix rooms whose key value equals the key value of any given model room; an
        /// empty model list returns an empty list before any query, since the filter store throws
        /// on empty input.
        /// </summary>
        private IEnumerable<Room> GetMatchingGaltenixRooms(IEnumerable<IExternalRoom> roomsInModel,
                                                         IEnumerable<IAttributeDefinition> roomAttributeDefinitions)
        {
            var roomsInModelList = roomsInModel.AsList();

            if (!roomsInModelList.Any())
                return new List<Room>();

            var dbItemBuilder = dbItemMapperBuilderFactory.Get<Room>();
            // Each definition can expand into several database attributes through ToDbAttributes,
            // and all of them are requested.
            var roomAttributeList = new List<AttributeDefinition>(
                roomAttributeDefinitions.SelectMany(rad => rad.ToDbAttributes()));

            return dbItemBuilder.GetItems(roomAttributeList,
                                          roomsMatchFilterStore.GetMatchingGaltenixRoomsFilter(roomsInModelList));
        }

        /// <summary>
        /// Same approach as GetMatchingGaltenixRooms, with the empty check guarding the article
        /// filter store.
        /// </summary>
        private IEnumerable<Article> GetMatchingGaltenixArticles(
            IEnumerable<IExternalArticle> articlesInModel,
            IEnumerable<IAttributeDefinition> articleAttributeDefinitions)
        {
            var articlesInModelList = articlesInModel.AsList();

            if (!articlesInModelList.Any())
                return new List<Article>();

            var dbItemBuilder = dbItemMapperBuilderFactory.Get<Article>();
            var keyDefinition = configurationProvider.GetCurrentArticleAttributeConfiguration()
                                                     .KeyAttributeDefinition.GaltenixAttributeDefinition as DbAttributeDefinition;
            // The key definition is appended after the caller's definitions, so fetched articles
            // always carry the key even when the caller omits it.
            var attributeDefinitionList = new List<DbAttributeDefinition>(
                                              articleAttributeDefinitions.SelectMany(ad => ad.ToDbAttributes()))
                                          {
                                              keyDefinition
                                          };

            return dbItemBuilder.GetItems(attributeDefinitionList,
                                          articlesMatchFilterStore.GetMatchingGaltenixArticlesFilter(
                                              articlesInModelList));
        }
    }
}
