/*
 * Drives highlighting and colouring in the IFC viewer when the user selects articles, systems,
 * occurrences, match results or external items. While the external data source registry is
 * connected, handlers are registered with the selection event handler and with the highlight
 * "After" events; they are removed on disconnect or unsubscribe. Most handlers map domain items
 * through the current external source's object handlers to IFC global ids and pass those ids to
 * the navigation handler to mark or colour. Lookups run in the first delegate of an async call and
 * write into captured locals; the second delegate then applies them to the viewer. A user
 * preference picks whether items themselves or the rooms they occur in are highlighted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Desktop.Common.Occurrences.ExternalComparison;
using Domain;
using Domain.Services;
using Domain.Services.Rooms;
using Frontend.Controls.WPF.MultiThreading;
using Frontend.Integration.ConnectionStatus;
using Frontend.Integration.ExternalDataSources;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Preferences;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.Helpers;
using Infrastructure.ORM;
using Infrastructure.ORM.Filter;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Concepts.ExternalDataSources.MatchResult.ResultTypes;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Concepts.ExternalDataSources.Systems;
using Integration.Concepts.Model;
using Integration.Ifc;
using Integration.Ifc.Model;
using Integration.Ifc.Systems;
using Ifc.Base;
using System.Collections;

namespace Desktop.Ifc.Articles
{
	/// <summary>
	/// Viewer event handler for the article perspective. The base class gets the Room mapper, so
	/// RoomBuilder queries rooms.
	/// </summary>
	public class ArticleIfcViewerEventHandler : BaseIfcViewerEventHandler
	{
		/// <summary>
		/// Same RGB as ModelColor but alpha 100 instead of 200, so database-derived objects are
		/// drawn fainter than model-derived ones.
		/// </summary>
		private static readonly Color DbColor = Color.FromArgb(100, 241, 97, 38);
		/// <summary>
		/// Fully opaque colour for occurrences flagged as system components, so they stand out from
		/// the other two sets.
		/// </summary>
		private static readonly Color SystemComponentColor = Color.FromArgb(255, 255, 57, 38);
		private static readonly Color ModelColor = Color.FromArgb(200, 241, 97, 38);

		private readonly IDbItemBuilderFactory itemMapperBuilderFactory;
		private readonly IArticleOccurrenceService occurrenceService;
		/// <summary>
		/// Used in AddDbSystemMembers to read the Occurrence reference off each membership row.
		/// </summary>
		private readonly IDbItemMapper<SystemOccurrenceMap> systemOccurrenceMapMapper;

		public ArticleIfcViewerEventHandler(
			Mediator scope,
			Func<IIfcObjectStore> getObjectStore,
			ISqlExecuter executer,
			IAsyncHelper asyncHelper,
			IFrontendExternalDataSourceRegistry externalDataSourceRegistry,
			IDbItemBuilderFactory itemMapperBuilderFactory,
			IUserPreferenceService preferenceService,
			IArticleOccurrenceService occurrenceService)
			: base(scope, getObjectStore, itemMapperBuilderFactory.Get<Room>(), executer, asyncHelper,
				externalDataSourceRegistry)
		{
			this.itemMapperBuilderFactory = itemMapperBuilderFactory;
			this.occurrenceService = occurrenceService;
			systemOccurrenceMapMapper = itemMapperBuilderFactory.Get<SystemOccurrenceMap>().DbMapper;

			// Subscribing before the IsConnected check means handlers are set up now if already
			// connected, and later when a connection arrives.
			ExternalDataSourceRegistry.ConnectionChanged += ExternalDataSourceRegistryConnectionChanged;
			if (ExternalDataSourceRegistry.IsConnected)
			{
				SetupEventSubscription();
			}

			// A preference of true, or no stored value, highlights the items themselves (Item);
			// false highlights the rooms they occur in. Several handlers branch on this value.
			HighlightArticleOption = preferenceService.GetPreferenceBool(
				"viewer-highlight-occurrences",
				defaultValue: true)
				? HighlightOccurrenceOption.Item
				: HighlightOccurrenceOption.RoomOccursIn;
		}

		/// <summary>
		/// Removes the connection listener as well, so a later reconnect cannot register the
		/// selection handlers again.
		/// </summary>
		protected override void OnUnsubscribeFromEvents()
		{
			ExternalDataSourceRegistry.ConnectionChanged -= ExternalDataSourceRegistryConnectionChanged;
			TearDownEventSubscription();
		}

		protected override void FocusType(Type obj)
		{
			// With no connection there is no external source to map through, so focusing is
			// ignored.
			if (!ExternalDataSourceRegistry.IsConnected)
			{
				return;
			}

			// Only Article focus re-runs highlighting, using the current article selection; every
			// other type falls through CaseDefault and does nothing.
			new SimpleTypeSwitch()
				.Case<Article>(() => OnArticleSelectionChanged(Scope.For<Article>().Selection.Get().ToList()))
				.CaseDefault()
				.Switch(obj);
		}

		protected override void ViewerOnViewerReady()
		{
			NavigationHandler.Reset(IfcViewerNavigationHandler.ViewType.Systems);
		}

		/// <summary>
		/// Connect registers the viewer handlers and disconnect removes them, so handlers only run
		/// while an external source can resolve ids.
		/// </summary>
		private void ExternalDataSourceRegistryConnectionChanged()
		{
			if (ExternalDataSourceRegistry.IsConnected)
			{
				SetupEventSubscription();
			}
			else
			{
				TearDownEventSubscription();
			}
		}

		/// <summary>
		/// Each highlight "+=" here has a matching "-=" in TearDownEventSubscription; keep the two
		/// lists in step when adding a type.
		/// </summary>
		private void SetupEventSubscription()
		{
			SelectionEventHandler.Add<Article>(OnArticleSelectionChanged);
			SelectionEventHandler.Add<Domain.System>(OnSystemSelectionChanged);
			// A lambda is needed because OnOccurrenceSelectionChanged has an optional second
			// parameter, which a single-argument method group cannot supply.
			SelectionEventHandler.Add<Occurrence>(occurrences => OnOccurrenceSelectionChanged(occurrences));
			SelectionEventHandler.Add<IOccurrenceMatchResult>(OnOccurrenceMatchResultSelectionChanged);
			SelectionEventHandler.Add<IExternalOccurrence>(OnExternalItemSelectionChanged);
			SelectionEventHandler.Add<IExternalArticle>(OnExternalItemSelectionChanged);
			Scope.For<Article>().Selection.Highlight.After += ZoomInTopOnHighlight<Article>;
			Scope.For<Domain.System>().Selection.Highlight.After += ZoomInTopOnHighlight<Domain.System>;
			Scope.For<Occurrence>().Selection.Highlight.After += ZoomAndSelect;
			Scope.For<IOccurrenceMatchResult>().Selection.Highlight.After += OnHighlightMatchResults;
		}

		private void TearDownEventSubscription()
		{
			SelectionEventHandler.RemoveAllHandlersFor<Article>();
			SelectionEventHandler.RemoveAllHandlersFor<Domain.System>();
			SelectionEventHandler.RemoveAllHandlersFor<Occurrence>();
			SelectionEventHandler.RemoveAllHandlersFor<IOccurrenceMatchResult>();
			SelectionEventHandler.RemoveAllHandlersFor<IExternalOccurrence>();
			SelectionEventHandler.RemoveAllHandlersFor<IExternalArticle>();
			Scope.For<Article>().Selection.Highlight.After -= ZoomInTopOnHighlight<Article>;
			Scope.For<Domain.System>().Selection.Highlight.After -= ZoomInTopOnHighlight<Domain.System>;
			Scope.For<Occurrence>().Selection.Highlight.After -= ZoomAndSelect;
			Scope.For<IOccurrenceMatchResult>().Selection.Highlight.After -= OnHighlightMatchResults;
		}

		private void ZoomInTopOnHighlight<T>(IReadOnlyCollection<T> obj)
		{
			NavigationHandler.ZoomInTop();
		}

		/// <summary>
		/// No source or an empty selection marks nothing. Without a GlobalId attribute on external
		/// rooms, no room id can be read, so the viewer is just cleared.
		/// </summary>
		private void OnArticleSelectionChanged(IList<Article> articles)
		{
			var externalSource = ((IExternalDataSourceRegistry) ExternalDataSourceRegistry).GetCurrent();
			if (externalSource == null || !articles.Any())
			{
				NavigationHandler.SetOnlyTheseObjectsHighlighted(new string[0], IfcViewerNavigationHandler.HighlightMode.Mark);
				return;
			}

			var roomHandler = externalSource.GetObjectHandler<Room, IExternalRoom>();
			var globalIdAttribute = roomHandler.ExternalAttributeManager.GetAllExternalAttributeDefinitions()
				.FirstOrDefault(p => p.StringId == IfcConfigKey.ToKey("GlobalId"));
			if (globalIdAttribute == null)
			{
				NavigationHandler.ClearHighlightedAndColoredObjects();
				return;
			}

			IEnumerable<string> guids = null;
			AsyncHelper.Async(View,
				() =>
				{
					// RoomOccursIn: load the rooms the articles occur in, match them to linked
					// external rooms and read each room's GlobalId value.
					if (HighlightArticleOption == HighlightOccurrenceOption.RoomOccursIn)
					{
						var galtenixRooms = RoomBuilder
							.GetItems(RoomFilters.FilterByArticleOccursIn(articles), roomHandler.AttributeConfiguration.AllGaltenixDbAttributes.OfType<Infrastructure.ORM.Attribute.DbAttributeDefinition>());

						var externalRooms = roomHandler.GetMatchResult(galtenixRooms).Linked.Select(l => l.ExternalElement);

						guids = externalRooms.Select(o => o.GetElementValue(globalIdAttribute).StringValue);
					}
					else
					{
						// Item mode: take the ids of every multi-item external element linked to
						// the articles, such as the external occurrences.
						var externalArticleHandler = externalSource.GetObjectHandler<Article, IExternalArticle>();
						var result = externalArticleHandler.GetMatchResult(articles).Linked;
						var externalOccurrences = result.SelectMany(l => l.AllExternalItems.OfType<IManyExternalItems>().SelectMany(e => e.Ids));

						guids = externalOccurrences;
					}
				},
				() =>
				{
					// Clearing first removes earlier colouring, so only the new marks remain.
					NavigationHandler.ClearHighlightedAndColoredObjects();
					NavigationHandler.SetOnlyTheseObjectsHighlighted(guids, IfcViewerNavigationHandler.HighlightMode.Mark);
				});
		}

		/// <summary>
		/// afterColouring is called on every path, including the early returns, so a caller such as
		/// ZoomAndSelect always gets its follow-up.
		/// </summary>
		private void OnOccurrenceSelectionChanged(IList<Occurrence> occurrences, Action afterColouring = null)
		{
			var selection = occurrences.ToList();
			// When the match list pane in the article perspective has focus, the viewer is left as
			// it is and no colouring is done.
			if (Scope.Focus.GetFocusedPaneViewModelType() == typeof(OccurrenceMatchListInArticlePerspectivePaneViewModel))
			{
				afterColouring?.Invoke();
				return;
			}

			var externalSource = ((IExternalDataSourceRegistry)ExternalDataSourceRegistry).GetCurrent();
			if (externalSource == null || !selection.Any())
			{
				NavigationHandler.SetOnlyTheseObjectsHighlighted(
					new string[0],
					IfcViewerNavigationHandler.HighlightMode.Mark);
				afterColouring?.Invoke();
				return;
			}

			// The mode is read once before the async work, so both delegates use the same value.
			var mode = HighlightArticleOption;
			var galtenixItemGuids = Enumerable.Empty<string>();
			var modelObjectGuids = Enumerable.Empty<string>();
			var systemComponentGuids = Enumerable.Empty<string>();

			AsyncHelper.Async(View,
				() =>
					{
						// Occurrences preset to be system components.
						var systemComponents = selection.Where(o => o.IsSystemComponent).AsList();
						// Item mode example: selection {A, B} with B a system component gives A's
						// guids in DbColor, B's guids in SystemComponentColor, and B's system's
						// related and member objects in ModelColor, minus B's own guids.
						if (mode == HighlightOccurrenceOption.Item)
						{
							// Galtenix items, guids.
							galtenixItemGuids = occurrenceService.GetGuidsForOccurrences(selection.Except(systemComponents));

							modelObjectGuids = AddSystemAndSystemMemberGuidsIfAny(selection, externalSource);

							if (systemComponents.Any())
							{
								// Occurrences flagged to be considered system components.
								// Highlighted in a separate color from other occurrences.
								systemComponentGuids = occurrenceService.GetGuidsForOccurrences(systemComponents);
								// Removing the system component guids keeps each of those objects
								// in SystemComponentColor only.
								modelObjectGuids = modelObjectGuids.Except(systemComponentGuids).AsList();
							}

						}
						else
						{
							// RoomOccursIn: the rooms of the selection plus, for system
							// components, rooms holding members of their systems are coloured
							// through their linked external rooms.
							var galtenixRooms = new List<Room>();

							if (systemComponents.Any())
							{
								// Model objects, guids and Galtenix occurences in rooms.
								var systemsInComponents = itemMapperBuilderFactory.Get<Domain.System>()
									.Filter(w => w.Where((Domain.System sys) => sys.SystemComponent).In(systemComponents))
									.Get().ToList();

								if (systemsInComponents.Any())
								{
									galtenixRooms.AddRange(GetRoomsInSystems(systemComponents));
									// Model spaces come only from systems whose SystemComponent is
									// in the selection; systemComponentGuids stays empty in this
									// mode.
									modelObjectGuids = GetSpacesInModelSystemGuids(externalSource, systemsInComponents);
								}
							}

							galtenixRooms.AddRange(GetRoomsForSelection(selection));
							galtenixItemGuids = GetGuidsForLinkedRoomsInGaltenix(externalSource, galtenixRooms);
						}

					}, () =>
						{
							// Colours go on in model, database, then system component order, after
							// a clear.
							NavigationHandler.ClearHighlightedAndColoredObjects();
							NavigationHandler.ColorObjects(ModelColor, modelObjectGuids);
							NavigationHandler.ColorObjects(DbColor, galtenixItemGuids);
							NavigationHandler.ColorObjects(SystemComponentColor, systemComponentGuids);
							afterColouring?.Invoke();
						});
		}

		/// <summary>
		/// Finds occurrences that belong, through SystemOccurrenceMap, to systems whose
		/// SystemComponent is one of the given occurrences, loads their rooms, and returns each
		/// non-null room once as a materialised list.
		/// </summary>
		private IEnumerable<Room> GetRoomsInSystems(IEnumerable<Occurrence> systemComponents)
		{
			// Rooms or spaces occupied by the system.
			return itemMapperBuilderFactory.Get<Occurrence>()
				.Filter(w => w.WhereExists<SystemOccurrenceMap>(x => x.Where((SystemOccurrenceMap map) => map.System.SystemComponent).In(systemComponents)))
				.Including((Occurrence o) => o.Room).Get().Select(o => o.Room).Distinct().IgnoreNulls().AsList();
		}

		private IEnumerable<Room> GetRoomsForSelection(IEnumerable<Occurrence> selection)
		{
			// Deferred query over the in-memory selection; occurrences without a room are dropped.
			return selection.Select(o => o.Room).Distinct().IgnoreNulls();
		}

		/// <summary>
		/// Empty input returns an empty list without touching the room handler; a missing GlobalId
		/// attribute also gives an empty result.
		/// </summary>
		private IEnumerable<string> GetGuidsForLinkedRoomsInGaltenix(IExternalDataSource externalSource, IEnumerable<Room> roomsToHighlight)
		{
			var result = new List<string>();
			if (roomsToHighlight.Any())
			{
				var roomHandler = externalSource.GetObjectHandler<Room, IExternalRoom>();
				var globalIdAttribute = roomHandler.ExternalAttributeManager.GetAllExternalAttributeDefinitions()
					.FirstOrDefault(p => p.StringId == IfcConfigKey.ToKey("GlobalId"));
				if (globalIdAttribute == null)
				{
					return Enumerable.Empty<string>();
				}

				var externalRooms = roomHandler.GetMatchResult(roomsToHighlight).Linked.Select(l => l.ExternalElement);
				result.AddRange(externalRooms.Select(o => o.GetElementValue(globalIdAttribute).StringValue).AsList());
			}

			return result;
		}

		/// <summary>
		/// Null input does nothing. RoomOccursIn zooms to the clip and marks each result's external
		/// instance ids; null results or instance lists add no ids.
		/// </summary>
		private void OnHighlightMatchResults(IEnumerable<IOccurrenceMatchResult> matchResults)
		{
			if (matchResults == null)
			{
				return;
			}

			if (HighlightArticleOption == HighlightOccurrenceOption.RoomOccursIn)
			{
				NavigationHandler.ZoomInClip();
				NavigationHandler.SetOnlyTheseObjectsHighlighted(
					matchResults.SelectMany(egi => egi?.ExternalInstances != null
							? egi.ExternalInstances.Select(i => i.Id)
							: new List<string>()),
							IfcViewerNavigationHandler.HighlightMode.Mark);
			}
			else
			{
				// In Item mode this only zooms; marking is left to
				// OnOccurrenceMatchResultSelectionChanged.
				NavigationHandler.ZoomInTop();
			}
		}

		/// <summary>
		/// Shared by external occurrence and external article selection. Single-id items and
		/// multi-id items are merged, and Union drops duplicate ids.
		/// </summary>
		private void OnExternalItemSelectionChanged(IEnumerable<IExternalItem> externalItems)
		{
			var allExternalItems = externalItems.AsList();

			var egiGuids = allExternalItems.OfType<IExternalIfcItem>()
				.Select(eo => eo.Id)
				.Union(allExternalItems.OfType<IManyExternalItems>().SelectMany(eo => eo.Ids))
				.AsList();

			if (egiGuids.Any())
			{
				NavigationHandler.SetOnlyTheseObjectsHighlighted(egiGuids, IfcViewerNavigationHandler.HighlightMode.Mark);
				return;
			}

			// Nothing resolvable was selected, so earlier highlights and colours are removed.
			NavigationHandler.ClearHighlightedAndColoredObjects();
		}

		private void OnOccurrenceMatchResultSelectionChanged(IList<IOccurrenceMatchResult> matchResult)
		{
			var guids = GetGlobalIdsFromMatchResult(matchResult).ToList();
			NavigationHandler.SetOnlyTheseObjectsHighlighted(guids, IfcViewerNavigationHandler.HighlightMode.Mark);
		}

		/// <summary>
		/// RoomOccursIn example: r1 and r2 in room R, r3 with no room but instances X and Y, gives
		/// [R, X, Y]. Results with a room add only that room; the rest add their instances. Item
		/// mode returns every instance id once.
		/// </summary>
		private IEnumerable<string> GetGlobalIdsFromMatchResult(IList<IOccurrenceMatchResult> matchResult)
		{
			if (HighlightArticleOption == HighlightOccurrenceOption.RoomOccursIn)
			{
				var externalRoomResults =
					matchResult
						.Where(r => r.ExternalRoom != null)
						.Select(egi => egi.ExternalRoom.Id)
						.Distinct();

				var instances =
					matchResult
						.Where(egi => egi.ExternalRoom == null)
						.SelectMany(egi => egi.ExternalInstances.Select(ei => ei.Id))
						.Distinct();

				return externalRoomResults.Concat(instances);
			}

			return matchResult.SelectMany(egi => egi.ExternalInstances.Select(ei => ei.Id)).Distinct();
		}

		private void ZoomAndSelect(IReadOnlyCollection<Occurrence> occurrences)
		{
			// ZoomAndSelect re-runs the colouring; it finishes asynchronously, so the zoom runs once
			// the new set is coloured.
			OnOccurrenceSelectionChanged(occurrences.ToList(), NavigationHandler.ZoomInTopOnColoredObjects);
		}
		/// <summary>
		/// Works only when the system handler is an IfcSystemHandler and the linked element is an
		/// IfcSystem; others add nothing. Returns global ids of related components contained in
		/// rooms.
		/// </summary>
		private List<string> GetSpacesInModelSystemGuids(IExternalDataSource externalSource, List<Domain.System> systems)
		{
			var result = new List<string>();
			var handler = externalSource.GetObjectHandler<Domain.System, IExternalSystem>() as IfcSystemHandler;
			if (handler != null)
			{
				foreach (var match in handler.GetMatchResult(systems).Linked)
				{
					if (match.ExternalElement == null)
					{
						continue;
					}

					var spaceObjectIds = (match.ExternalElement as IfcSystem)?.GetRelatedComponentsContainedInRoomGlobalIds();

					if (spaceObjectIds != null)
					{
						result.AddRange(spaceObjectIds);
					}
				}
			}

			return result;
		}
		/// <summary>
		/// Returns an empty list when no selected occurrence is a system component. Otherwise
		/// collects the related object ids of the linked external systems, then adds the database
		/// members of the same systems.
		/// </summary>
		private IEnumerable<string> AddSystemAndSystemMemberGuidsIfAny(
			IEnumerable<Occurrence> occurrences,
			IExternalDataSource externalSource)
		{
			var result = new List<string>();
			var systemComponents = occurrences.Where(o => o.IsSystemComponent).AsList();
			if (!systemComponents.Empty())
			{
				// Show system and system members, if occurrence is linked to a system.
				DbFilter systemFilter =
					DbFilter.For<Domain.System>(fb => fb
						.Where((Domain.System s) => s.SystemComponent).In(systemComponents));
				var systems = itemMapperBuilderFactory.Get<Domain.System>().GetItems(systemFilter).ToList();

				// Model objects, guids.

				var systemHandler = externalSource.GetObjectHandler<Domain.System, IExternalSystem>();
				if (systemHandler != null)
				{
					foreach (var match in systemHandler.GetMatchResult(systems).Linked)
					{
						var objectIds = match.ExternalElement?.GetRelatedObjectsGlobalIds();
						if (objectIds != null)
						{
							result.AddRange(objectIds);
						}
					}
				}

				AddDbSystemMembers(systems, result);
			}

			return result;
		}

		/// <summary>
		/// Two steps: find the membership rows for the systems, then load occurrences whose Id is
		/// the int value of each row's Occurrence property. An empty list at either step uses
		/// NoMatch instead of an empty In filter.
		/// </summary>
		private void AddDbSystemMembers(List<Domain.System> systems, List<string> result)
		{
			// Galtenix object reference for members.
			DbFilter membershipFilter = systems.Any()
				? DbFilter.For<SystemOccurrenceMap>(filterBuilder => filterBuilder
					.Where((SystemOccurrenceMap som) => som.System).In(systems))
				: DbFilter.NoMatch;
			var memberships = itemMapperBuilderFactory.Get<SystemOccurrenceMap>().GetItems(membershipFilter);

			DbFilter occurrencesFilter = memberships.Any()
				? DbFilter.For<Occurrence>(ofb => ofb.Where((Occurrence o) => o.Id).In(
					memberships.Select(m => (int)m.GetValue(systemOccurrenceMapMapper.GetProperty((SystemOccurrenceMap x) => x.Occurrence)))))
				: DbFilter.NoMatch;
			var members = itemMapperBuilderFactory.Get<Occurrence>().GetItems(occurrencesFilter);

			if (members.Any())
			{
				// The Contains check skips guids already in result, such as ids from the external
				// system, so each guid is added once; it scans the list for each guid.
				foreach (var guid in occurrenceService.GetGuidsForOccurrences(members))
				{
					if (!result.Contains(guid))
					{
						result.Add(guid);
					}
				}
			}
		}

		/// <summary>
		/// Like AddSystemAndSystemMemberGuidsIfAny but starts from the selected systems themselves
		/// and marks rather than colours. It uses the base Async, and selection is filled in the
		/// first delegate and read in the second.
		/// </summary>
		private void OnSystemSelectionChanged(IList<Domain.System> systems)
		{
			var externalSource = ((IExternalDataSourceRegistry)ExternalDataSourceRegistry).GetCurrent();
			if (externalSource == null || !systems.Any())
			{
				NavigationHandler.SetOnlyTheseObjectsHighlighted(new string[0], IfcViewerNavigationHandler.HighlightMode.Mark);
				return;
			}

			var selection = new List<string>();
			Async(
				() =>
				{
					var systemList = systems.ToList();

					// Model objects, guids.
					var systemHandler = externalSource.GetObjectHandler<Domain.System, IExternalSystem>() as IfcSystemHandler;
					if (systemHandler != null)
					{
						foreach (var match in systemHandler.GetMatchResult(systemList).Linked)
						{
							if (match.ExternalElement == null)
							{
								continue;
							}

							var objectIds = (match.ExternalElement as IfcSystem)?.GetRelatedObjectsGlobalIds();
							if (objectIds != null)
							{
								selection.AddRange(objectIds);
							}
						}
					}

					AddDbSystemMembers(systemList, selection);
				},
				() => NavigationHandler.SetOnlyTheseObjectsHighlighted(selection, IfcViewerNavigationHandler.HighlightMode.Mark));
		}
	}
}
