using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Occurrences.ExternalComparison.Rows.RowImplementations;
using Desktop.Common.Perspective;
using Domain;
using Domain.Services;
using Infrastructure.ORM;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Concepts.ExternalDataSources.Rooms;

namespace Desktop.Common.Occurrences.ExternalComparison.Rows
{
    /// <summary>
    /// The comparison list's rows: of the matcher's results for linked articles (rooms), of the
    /// model's instances of unlinked model articles (rooms), and of the planned occurrences of
    /// articles (rooms) the model lacks. The rows are those of the article perspective
    /// (<see cref="ModuleType.Articles"/>).
    /// </summary>
    public class OccurrenceMatchResultRowViewModelProvider : IOccurrenceMatchResultRowViewModelProvider
    {
        private const ModuleType Perspective = ModuleType.Articles;
        private readonly IExternalOccurrenceMatcher matcher;
        private readonly IExternalOccurrenceProvider externalOccurrenceProvider;
        private readonly IArticleOccurrenceService occurrenceService;
        private readonly IProject project;
        private readonly IOccurrenceMatchResultRowViewModelFactory rowFactory;

        public OccurrenceMatchResultRowViewModelProvider(IExternalOccurrenceMatcher matcher, IExternalOccurrenceProvider externalOccurrenceProvider,
            IArticleOccurrenceService occurrenceService, IProject project, IOccurrenceMatchResultRowViewModelFactory rowFactory)
        {
            this.matcher = matcher;
            this.externalOccurrenceProvider = externalOccurrenceProvider;
            this.occurrenceService = occurrenceService;
            this.project = project;
            this.rowFactory = rowFactory;
        }

        public IEnumerable<BaseRowViewModel> GetRowViewModelsForLinkedItems(IEnumerable<ILinkedItem<IExternalArticle, Article>> selectedLinkedItems, IEnumerable<IAttributeDefinition> attributes)
        {
            var linked = selectedLinkedItems.ToList();
            if (!linked.Any())
                return new List<BaseRowViewModel>();
            return matcher.GetMatchedOccurrences(linked, attributes).Select(r => (BaseRowViewModel)rowFactory.CreateForPerspective(r, Perspective)).ToList();
        }

        public IEnumerable<BaseRowViewModel> GetRowViewModelsForUnlinkedItems(IEnumerable<IExternalArticle> externalArticles)
        {
            return externalArticles.SelectMany(externalOccurrenceProvider.GetOccurrences).Select(g => (BaseRowViewModel)rowFactory.CreateForPerspective(g, Perspective)).ToList();
        }

        public IEnumerable<BaseRowViewModel> GetRowViewModelsForArticles(IEnumerable<Article> articles, IEnumerable<IAttributeDefinition> attributeDefinitions)
        {
            return occurrenceService.GetOccurrencesWithRoomFor(project, articles.ToList(), attributeDefinitions.ToList())
                .Select(o => (BaseRowViewModel)rowFactory.CreateForPerspective(o, Perspective)).ToList();
        }

        public IEnumerable<BaseRowViewModel> GetRowViewModelsForLinkedRooms(IEnumerable<ILinkedItem<IExternalRoom, Room>> selectedLinkedRooms, IEnumerable<IAttributeDefinition> attributeDefinitions)
        {
            var linked = selectedLinkedRooms.ToList();
            if (!linked.Any())
                return new List<BaseRowViewModel>();
            return matcher.GetMatchedOccurrences(linked, attributeDefinitions).Select(r => (BaseRowViewModel)rowFactory.CreateForPerspective(r, Perspective)).ToList();
        }

        public IEnumerable<BaseRowViewModel> GetRowViewModelsForUnlinkedRooms(IEnumerable<IExternalRoom> externalRooms)
        {
            return externalRooms.SelectMany(externalOccurrenceProvider.GetOccurrences).Select(g => (BaseRowViewModel)rowFactory.CreateForPerspective(g, Perspective)).ToList();
        }

        public IEnumerable<BaseRowViewModel> GetRowViewModelsForRooms(IEnumerable<Room> rooms, IEnumerable<IAttributeDefinition> attributeDefinitions)
        {
            return occurrenceService.GetOccurrencesWithArticleFor(project, rooms.ToList(), attributeDefinitions.ToList())
                .Select(o => (BaseRowViewModel)rowFactory.CreateForPerspective(o, Perspective)).ToList();
        }
    }
}
