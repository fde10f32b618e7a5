/*
 * Builds the article picture for one modelled room from two sides. It reads the modelled instances
 * in the room and the planned occurrences of the planned room linked to it, then maps each side to
 * its articles. It then crosses over through article links, so an article found on one side pulls
 * in its counterpart on the other. Both article sets are merged per Id, and the result pairs every
 * modelled article with its instances in the room and every planned article with its occurrences
 * there.
 */
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;
using Integration.Concepts.Components.IDataLoaders;
using Integration.Concepts.Components.Loading.Modelled;
using Integration.Concepts.Components.Loading.Planned;
using Integration.Concepts.Components.Logging;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Extensions;

namespace AddIns.UI.SyncBy.Rooms;

public class SyncByRoomDataLoader : ISyncByRoomDataLoader
{
	private readonly IPlannedOccurrencesRepository<IPlannedOccurrenceContainer>
		plannedOccurrencesRepository;
	private readonly IModelledInstancesRepository<IModelledInstanceContainer>
		modelledInstancesRepository;
	private readonly IPlannedRoomsRepository<IPlannedRoomContainer> plannedRoomsRepository;
	private readonly IPlannedArticlesRepository<IPlannedArticleContainer> plannedArticlesRepository;
	private readonly IModelledArticlesRepository modelledArticlesRepository;
	private readonly IModelledRoomsRepository modelledRoomsRepository;

	public SyncByRoomDataLoader(
		IPlannedOccurrencesRepository<IPlannedOccurrenceContainer> plannedOccurrencesRepository,
		IModelledInstancesRepository<IModelledInstanceContainer> modelledInstancesRepository,
		IPlannedRoomsRepository<IPlannedRoomContainer> plannedRoomsRepository,
		IPlannedArticlesRepository<IPlannedArticleContainer> plannedArticlesRepository,
		IModelledArticlesRepository modelledArticlesRepository,
		IModelledRoomsRepository modelledRoomsRepository
	)
	{
		this.plannedOccurrencesRepository = plannedOccurrencesRepository;
		this.modelledInstancesRepository = modelledInstancesRepository;
		this.plannedRoomsRepository = plannedRoomsRepository;
		this.plannedArticlesRepository = plannedArticlesRepository;
		this.modelledArticlesRepository = modelledArticlesRepository;
		this.modelledRoomsRepository = modelledRoomsRepository;
	}

	public ArticlesFoundInRoomResultSet GetTopLevelArticleInfo(
		ModelledRoomExtId modelledRoomExtId)
	{
		// Each room read resolves the external id on its own, so an unknown room gives empty lists
		// rather than an error.
		var instancesInModelledRoom = GetInstancesInModelledRoom(modelledRoomExtId);
		var occurrencesInGaltenixRoomLinkedToModelledRoom =
			GetOccurrencesInGaltenixRoomLinkedToModelledRoom(modelledRoomExtId);

		var modelledArticlesFromInstances = GetModelledArticlesFromInstances(instancesInModelledRoom);
		var plannedArticlesFromOccurrences =
			GetPlannedArticleFromOccurrences(occurrencesInGaltenixRoomLinkedToModelledRoom);
		// Cross-links start only from the direct finds, so an article reached through a link is
		// not followed back again to find more articles.
		var plannedArticlesFromFamilyTypeLinks =
			GetPlannedArticlesFromFamilyTypeLinks(modelledArticlesFromInstances);
		var modelledArticlesFromGaltenixLinks =
			GetFamilyTypeContainersFromGaltenixArticleLinks(plannedArticlesFromOccurrences);

		// Union compares whole objects, so it is the Id pass that merges an article reached both
		// through an instance and through a link. The merge also keeps GroupInstancesByArticle
		// from adding the same key twice.
		var allModelledArticles = modelledArticlesFromInstances
			.Union(modelledArticlesFromGaltenixLinks)
			.DistinctByOrEmpty(x => x.Id)
			.ToList();

		var allPlannedArticles = plannedArticlesFromOccurrences
			.Union(plannedArticlesFromFamilyTypeLinks)
			.DistinctByOrEmpty(x => x.Id)
			.ToList();

		// Every merged modelled article id gets a key here, which the indexer below relies on. An
		// article known only through a link maps to an empty instance list.
		var instancesGroupedByArticle =
			GroupInstancesByArticle(instancesInModelledRoom, allModelledArticles.Select(info => info.Id));

		// These relations are fetched once for all room occurrences and then filtered per planned
		// article in the loop below.
		var articlePlannedOccurrences = plannedArticlesRepository
			.GetRelatedTo(occurrencesInGaltenixRoomLinkedToModelledRoom.Select(o => o.Id))
			.ToList();

		var resultSet = new ArticlesFoundInRoomResultSet();

		foreach (var articleInfo in allModelledArticles)
		{
			resultSet.ModelledArticles.Add(
				ModelledArticleFoundInRoom.Create(
					articleInfo.Id,
					modelledArticlesRepository.GetByID(articleInfo.Id),
					articleInfo,
					instancesGroupedByArticle[articleInfo.Id]
				)
			);
		}

		foreach (var plannedArticleInfo in allPlannedArticles)
		{
			var forThisPlannedArticle = articlePlannedOccurrences
				.Where(i => i.Item.Id == plannedArticleInfo.Id)
				.Select(i => i.RelatedTo)
				.ToList();

			// A planned article reached only through a family type link has no relation here, so
			// it gets an empty occurrence list.
			var occurrenceInfos = occurrencesInGaltenixRoomLinkedToModelledRoom
				.Where(occurrenceInfo => forThisPlannedArticle.Contains(occurrenceInfo.Id))
				.ToList();

			var article = plannedArticlesRepository.GetByID(plannedArticleInfo.Id);
			var plannedArticleFoundInRoom = PlannedArticleFoundInRoom.Create(
				plannedArticleInfo.Id,
				article,
				plannedArticleInfo,
				occurrenceInfos
			);
			resultSet.PlannedArticles.Add(plannedArticleFoundInRoom);
		}

		return resultSet;
	}

	Dictionary<ModelledArticleId, IReadOnlyList<ModelledInstanceInfo>> GroupInstancesByArticle(
		IEnumerable<ModelledInstanceInfo> instancesInModelledRoom,
		IEnumerable<ModelledArticleId> modelledArticleIds)
	{
		// Each relation pairs an article (Item) with an instance id (RelatedTo).
		var instanceArticleRelations = modelledArticlesRepository.GetRelatedTo(
			instancesInModelledRoom.Select(o => o.Id)
		).ToList();

		var instancesGroupedByArticle =
			new Dictionary<ModelledArticleId, IReadOnlyList<ModelledInstanceInfo>>();
		foreach (var modelledArticleId in modelledArticleIds)
		{
			// For each article, this keeps the instances whose Id appears among that article's
			// related ids. The relation list is rescanned for every instance, so the cost grows
			// with articles times instances times relations.
			var instancesForThisModelledArticle = instancesInModelledRoom
				.Where(
					instanceInfo => instanceArticleRelations
						.Where(i => i.Item.Id == modelledArticleId)
						.Select(i => i.RelatedTo)
						.Contains(instanceInfo.Id))
				.ToList();
			// Dictionary.Add throws on a repeated id, so the ids passed in must already be
			// distinct.
			instancesGroupedByArticle.Add(modelledArticleId, instancesForThisModelledArticle);
		}

		return instancesGroupedByArticle;
	}

	IReadOnlyList<PlannedOccurrenceInfo> GetOccurrencesInGaltenixRoomLinkedToModelledRoom(
		ModelledRoomExtId modelledRoomId)
	{
		// Returns an empty list when the modelled room is unknown, when it has no linked planned
		// room, or when the linked room has no occurrence items.
		var roomInfoResult = modelledRoomsRepository.GetByExtId(modelledRoomId);

		if (roomInfoResult.HasValue)
		{
			var plannedRoomsRepositoryRelatedTo = plannedRoomsRepository.GetLinkedTo(roomInfoResult.Value.Id);
			// SingleOrDefault throws if more than one planned room is linked to the modelled room.
			var plannedRoomFoundByModelledRoomId = plannedRoomsRepositoryRelatedTo.SingleOrDefault();
			if (plannedRoomFoundByModelledRoomId != null)
			{
				// Only the first related occurrence container is read, and any further ones are
				// ignored.
				var relateToPlannedRoom =
					plannedOccurrencesRepository.GetRelatedTo(plannedRoomFoundByModelledRoomId.Item.Id)
						.FirstOrDefault();
				var roomOccurrenceInfos = relateToPlannedRoom?.Item?.Items;

				if (roomOccurrenceInfos == null)
				{
					return new List<PlannedOccurrenceInfo>();
				}

				return roomOccurrenceInfos.ToList();
			}
		}

		return new List<PlannedOccurrenceInfo>();
	}

	IReadOnlyList<ModelledInstanceInfo> GetInstancesInModelledRoom(
		ModelledRoomExtId modelledRoomId)
	{
		var roomInfoResult = modelledRoomsRepository.GetByExtId(modelledRoomId);

		if (roomInfoResult.HasValue)
		{
			// SingleOrDefault throws when the room has more than one related instance container.
			// No container, or null Instances, gives an empty list.
			var modelledInstancesInModelledRoom =
				modelledInstancesRepository.GetRelatedTo(roomInfoResult.Value.Id).SingleOrDefault()?.Item?
					.Instances;

			if (modelledInstancesInModelledRoom == null)
			{
				return new List<ModelledInstanceInfo>();
			}

			return modelledInstancesInModelledRoom.ToList();
		}

		return new List<ModelledInstanceInfo>();
	}

	IReadOnlyList<ModelledArticleInfo> GetFamilyTypeContainersFromGaltenixArticleLinks(
		IEnumerable<PlannedArticleInfo> plannedArticleInfos)
	{
		// Follows article links from planned to modelled articles and drops entries whose Id is
		// empty.
		return modelledArticlesRepository.GetLinkedTo(plannedArticleInfos.Select(info => info.Id))
			.Select(relation => relation?.Item)
			.Where(relation => !relation.Id.IsEmpty())
			.ToList();
	}

	IReadOnlyList<PlannedArticleInfo> GetPlannedArticlesFromFamilyTypeLinks(
		IEnumerable<ModelledArticleInfo> modelledArticles)
	{
		// Does the same as the method above in the modelled-to-planned direction, with the same
		// empty-Id filter.
		return plannedArticlesRepository.GetLinkedTo(modelledArticles.Select(o => o.Id))
			.Select(relation => relation?.Item)
			.Where(relation => !relation.Id.IsEmpty())
			.ToList();
	}

	IReadOnlyList<PlannedArticleInfo> GetPlannedArticleFromOccurrences(
		IEnumerable<PlannedOccurrenceInfo> occurrences)
	{
		// Unlike the link lookups, these direct relations keep every item without an empty-Id
		// check.
		var plannedArticlesFromOccurrences = plannedArticlesRepository
			.GetRelatedTo(occurrences.Select(o => o.Id))
			.Select(relation => relation?.Item)
			.ToList();

		return plannedArticlesFromOccurrences;
	}

	IReadOnlyList<ModelledArticleInfo> GetModelledArticlesFromInstances(
		IEnumerable<ModelledInstanceInfo> instances)
	{
		// An article shared by several room instances may appear more than once here; the Id merge
		// in the caller collapses the repeats.
		var articlesFromModelledInstances = modelledArticlesRepository
			.GetRelatedTo(instances.Select(o => o.Id))
			.Select(relation => relation?.Item)
			.ToList();

		return articlesFromModelledInstances;
	}
}
