/*
 * Reads planned occurrences and their system links from the database through the ORM builders, and
 * wraps each occurrence in a planned occurrence container keyed by GaltenixAttributeKeyDefinition.
 * Every occurrence query goes through LoadOccurrences, which combines the caller's filter with the
 * current model-name filter and asks for a fixed set of attributes. The system–occurrence map
 * queries skip that model filter. GetOccurrencesGroupedBySystemId uses both: it reads map rows for
 * the given systems, loads the referenced occurrences in batches, and groups them by system.
 * Attributes assigned through AdditionalAttributes are added to every later occurrence load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Filter;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.ORM.Read;
using Integration.Concepts.Syntax;
using Integration.Concepts.Components.Components.Loading.Planned;
using Integration.Concepts;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public class PlannedOccurrencesLoader : IPlannedOccurrencesLoader<IPlannedOccurrenceContainer, SystemOccurrenceMap>, ICanLoadOccurrencesByFilter
    {
        private readonly IItemPropertyMapper<Occurrence> mapper;
        private readonly IItemPropertyMapper<SystemOccurrenceMap> relationshipMapper;
        private readonly IDbItemBuilder<SystemOccurrenceMap> occurrenceMapBuilder;
        private readonly IDbItemBuilder<Occurrence> occurrenceBuilder;
        private readonly IAttributeConfigurationExtended config;
        private readonly IModelNameFilter modelNameFilterFactory;
        /// <summary>
        /// Holds a list copy made by the AdditionalAttributes setter. It stays null until that
        /// setter is first called.
        /// </summary>
        private IList<AttributeDefinition> additionalAttributes;

        public PlannedOccurrencesLoader(
            IAttributeConfigurationExtended config,
            IModelNameFilter modelNameFilterFactory,
            IItemPropertyMapper<Occurrence> occurrencePropertyMapper,
            IItemPropertyMapper<SystemOccurrenceMap> systemOccurrenceMapPropertyMapper,
            IDbItemBuilder<SystemOccurrenceMap> occurrenceMapBuilder,
            IDbItemBuilder<Occurrence> occurrenceBuilder)
        {
            // Both key definitions are required up front because every container is created with
            // GaltenixAttributeKeyDefinition; failing here avoids a null key deep inside a load.
            if (config.KeyAttributeDefinition == null ||
                config.GaltenixAttributeKeyDefinition == null)
            {
                throw new ApplicationException(
                    "The \"Occurrence <-> Revit Instance\" configuration is not valid. The key attribute is not defined.");
            }

            this.config = config;
            this.modelNameFilterFactory = modelNameFilterFactory;
            mapper = occurrencePropertyMapper;
            relationshipMapper = systemOccurrenceMapPropertyMapper;
            this.occurrenceMapBuilder = occurrenceMapBuilder;
            this.occurrenceBuilder = occurrenceBuilder;
        }

        public IEnumerable<AttributeDefinition> AdditionalAttributes
        {
            // The getter is private, so outside code can only replace the extra attributes, never
            // read them. A null field reads as an empty sequence.
            private get => additionalAttributes ?? Enumerable.Empty<AttributeDefinition>();

            // A null assignment is stored as an empty list. Copying with ToList freezes the
            // caller's sequence at the time of assignment.
            set => additionalAttributes = (value ?? Enumerable.Empty<AttributeDefinition>()).ToList();
        }

        /// <summary>
        /// This is an iterator, so its body runs again each time the property is enumerated. It
        /// yields the related Article's Id column first, then every base property of the Article's
        /// Responsibility.
        /// </summary>
        private IEnumerable<AttributeDefinition> DefaultArticleAttributes
        {
            get
            {
                var relatedMapper =
                    mapper.GetRelatedMapper(x => x.Article);
                yield return relatedMapper.GetDbProperty(x => x.Id);
                foreach (var attribute in relatedMapper.GetRelatedMapper(x => x.Responsibility).GetBaseProperties())
                    yield return attribute;
            }
        }

        public Dictionary<PlannedSystemExtId, List<IPlannedOccurrenceContainer>> GetOccurrencesGroupedBySystemId(
            IEnumerable<PlannedSystemExtId> systemExtIds)
        {
            // Empty system ids are dropped here. Only this filtered list is used both for the
            // relationship query and for the result keys.
            var validSystemExtIds = systemExtIds
                .Where(id => !id.IsEmpty())
                .AsList();

            var dbKeyAttribute = config.GaltenixAttributeKeyDefinition;
            // The map rows are read without the model filter. Model scoping happens later, when
            // the occurrences themselves are loaded.
            var systemRelationships = GetSystemRelationshipsNotFilteredByModel(Enumerable.Empty<PlannedOccurrenceExtId>(), validSystemExtIds).AsList();
            var occurrenceIdsForSystems = systemRelationships
                .Select(m => m.OccurrenceId)
                .Distinct()
                .AsList();

            // The distinct occurrence ids are split into several IN filters, and empty ones are
            // skipped. Each filter becomes a separate LoadOccurrences call.
            var filters = occurrenceIdsForSystems
                .CreateListOfOccurrenceIdInDbFilters()
                .Where(dbFilter => !dbFilter.IsEmpty);
            // The batches are merged into one lookup by occurrence Id. ToDictionary throws if the
            // same Id is returned by more than one batch.
            var occurrencesForSystems = filters
                .Select(dbFilter => LoadOccurrences(dbFilter))
                .SelectMany(occurrences => occurrences)
                .ToDictionary(occurrence => occurrence.Id);

            var dictionary = new Dictionary<PlannedSystemExtId, List<IPlannedOccurrenceContainer>>();
            foreach (var plannedSystemExtId in validSystemExtIds)
            {
                if (plannedSystemExtId == null) continue;

                var relatalshipsForSystem = systemRelationships
                    .Where(m => m.SystemId.Equals(plannedSystemExtId.Value)).AsList();

                // A system with no map rows still gets an entry, holding an empty list.
                if (!relatalshipsForSystem.Any())
                {
                    dictionary.Add(plannedSystemExtId, new List<IPlannedOccurrenceContainer>());
                    continue;
                }

                foreach (var map in relatalshipsForSystem)
                {
                    Occurrence occurrence;
                    // A map row whose occurrence was not loaded, for example because it falls
                    // outside the current model, is skipped. Example: S1 maps to occurrences 10
                    // and 11, and only 10 is in the model, so S1 gets one container. If every
                    // occurrence of a system is skipped, that system gets no key at all.
                    if (!occurrencesForSystems.TryGetValue(map.OccurrenceId, out occurrence)) continue;

                    List<IPlannedOccurrenceContainer> contianersForSystem;
                    if (dictionary.TryGetValue(plannedSystemExtId, out contianersForSystem))
                    {
                        contianersForSystem.Add(PlannedOccurrenceContainer.Create(occurrence, dbKeyAttribute));
                    }
                    else
                    {
                        dictionary.Add(plannedSystemExtId, new List<IPlannedOccurrenceContainer>
                        {
                            PlannedOccurrenceContainer.Create(occurrence, dbKeyAttribute)
                        });
                    }
                }
            }
            return dictionary;
        }

        public IEnumerable<IPlannedOccurrenceContainer> GetFromSystem(PlannedSystemExtId systemId)
        {
            var dbKeyAttribute = config.GaltenixAttributeKeyDefinition;

            // A throwaway System with only its Id set is built just to reuse its
            // OccurrencesFilter.
            var dbFilter = new Domain.System { Id = systemId }.OccurrencesFilter;

            // The Select is deferred, so containers are created only when the caller enumerates
            // the result.
            return LoadOccurrences(dbFilter)
                .Select(occurrence => PlannedOccurrenceContainer.Create(occurrence, dbKeyAttribute));
        }

        public IEnumerable<IPlannedOccurrenceContainer> GetFromItem(PlannedArticleExtId itemId)
        {
            var dbKeyAttribute = config.GaltenixAttributeKeyDefinition;
            // This matches occurrences whose Article reference equals the given article id.
            var dbFilter =
                DbFilter.For<Occurrence>(f => f.Where(o => o.Article).IsEqualTo(itemId));
            return LoadOccurrences(dbFilter)
                .Select(x => PlannedOccurrenceContainer.Create(x, dbKeyAttribute));
        }

        /// <summary>
        /// The explicit interface member exposes the private loader, so callers of
        /// ICanLoadOccurrencesByFilter get the same model filtering and attribute set.
        /// </summary>
        IEnumerable<Occurrence> ICanLoadOccurrencesByFilter.LoadOccurrences(DbFilter filter)
        {
            return LoadOccurrences(filter);
        }

        public IEnumerable<SystemOccurrenceMap> GetSystemRelationshipsNotFilteredByModel(
            IEnumerable<PlannedOccurrenceExtId> allOccurrenceIds)
        {
            // Only non-empty values that parse as int are kept, because these values are pasted
            // directly into SQL text. Example: "12", "abc" and "7" become IN (12, 7).
            var occurrenceIds = allOccurrenceIds
                .Where(x => !x.IsEmpty())
                .Select(x => x.Value)
                .Where(value => int.TryParse(value, out _))
                .ToList();
            // With no usable ids, the query is skipped and an empty sequence is returned.
            if (!occurrenceIds.Any())
                return Enumerable.Empty<SystemOccurrenceMap>();
            var filter = new DbFilter($"system_occurrence_map.occurrence_id IN ({string.Join(", ", occurrenceIds)})");

            // Only the occurrence id and system id columns are requested for each map row. Because
            // LoadOccurrences is not used, no model filter applies here.
            var result = occurrenceMapBuilder
                .Filter(filter)
                .WithAttributes(relationshipMapper.GetRelatedMapper(map => map.Occurrence)
                    .GetDbProperty(o => o.Id).Yield())
                .WithAttributes(relationshipMapper.GetRelatedMapper(map => map.System)
                    .GetDbProperty(s => s.Id).Yield())
                .Get();
            return result;
        }

        public IEnumerable<SystemOccurrenceMap> GetSystemRelationshipsNotFilteredByModel(
            IEnumerable<PlannedOccurrenceExtId> allOccurrenceIds, IEnumerable<PlannedSystemExtId> systemIds)
        {
            // System ids are passed unchanged to the builder's In condition. Unlike occurrence
            // ids, they are not checked for being numeric or non-empty.
            var systemDbIds = systemIds.Select(x => x.Value).ToList();

            var systemsDbFilter = DbFilter.For<SystemOccurrenceMap>(
                filterBuilder => filterBuilder.Where(som => som.System).In(systemDbIds));
            var occurenceIds = allOccurrenceIds
                .GetValidExtIdsAsInt();
            // Occurrence ids are turned into raw SQL only when GetValidExtIdsAsInt returns some.
            // Otherwise DbFilter.Empty is used.
            var occurenceDbIdsFilter = occurenceIds.Any()
                ? new DbFilter($"system_occurrence_map.occurrence_id IN ({string.Join(", ", occurenceIds)})")
                : DbFilter.Empty;

            // The query runs only if at least one of the two conditions is non-empty.
            if (systemsDbFilter.IsEmpty && occurenceDbIdsFilter.IsEmpty)
                return Enumerable.Empty<SystemOccurrenceMap>();

            // Rows are matched by either condition: a row qualifies through its system or through
            // its occurrence.
            var filter = systemsDbFilter.Or(occurenceDbIdsFilter);
            var result = occurrenceMapBuilder
                .Filter(filter)
                .WithAttributes(relationshipMapper.GetRelatedMapper(map => map.Occurrence)
                    .GetDbProperty(o => o.Id).Yield())
                .WithAttributes(relationshipMapper.GetRelatedMapper(map => map.System)
                    .GetDbProperty(s => s.Id).Yield())
                .Get();
            return result;
        }

        public IEnumerable<IPlannedOccurrenceContainer> LoadByKeys(IEnumerable<ModelledInstanceKey> keys)
        {
            var dbKeyAttribute = config.GaltenixAttributeKeyDefinition;
            // Nulls are dropped before Distinct, and empty keys after it. Keys whose value the key
            // attribute cannot hold are discarded so they never reach the IN filter.
            var validKeys = keys
                .Where(x => x != null)
                .Distinct()
                .Where(key => !key.IsEmpty)
                .Where(key => dbKeyAttribute.CanAssignData(key.Value, out _))
                .ToList();
            // If no key survives, an empty sequence is returned without querying the database.
            if (validKeys.None())
                return Enumerable.Empty<PlannedOccurrenceContainer>();
            // Occurrences are matched on the key attribute column itself, not on their Id.
            var filter = (DbFilter)DbFilter.In
                (dbKeyAttribute, validKeys.Select(key => key.Value));

            return LoadOccurrences(filter)
                .Select(occurrence => (PlannedOccurrenceContainer)PlannedOccurrenceContainer.Create(occurrence, dbKeyAttribute));
        }

        public IEnumerable<IPlannedOccurrenceContainer> FetchByExtIds(IEnumerable<PlannedOccurrenceExtId> extIDs)
        {
            var keyAttribute = config.GaltenixAttributeKeyDefinition;

            var idAttribute = mapper.GetDbProperty(x => x.Id);
            // This is the same cleaning as in LoadByKeys, but each value is checked against the
            // occurrence Id column. Ids that column cannot hold are dropped.
            var validIds = extIDs
                .Where(id => id != null)
                .Distinct()
                .Where(id => !id.IsEmpty())
                .Where(id => idAttribute.CanAssignData(id.Value, out _))
                .ToList();

            if (validIds.None())
                return Enumerable.Empty<PlannedOccurrenceContainer>();
            var filter = (DbFilter)DbFilter.In(idAttribute, validIds.Select(x => x.Value));

            // Rows are found by Id, but the containers are still keyed with
            // GaltenixAttributeKeyDefinition, like in every other method here.
            return LoadOccurrences(filter)
                .Select(occurrence => PlannedOccurrenceContainer.Create(occurrence, keyAttribute));
        }

        private IEnumerable<Occurrence> LoadOccurrences(DbFilter filter)
        {
            // When the factory supplies a model-name filter, it is ANDed with the caller's filter.
            // Otherwise the caller's filter is used alone.
            var modelFilter = modelNameFilterFactory.CreateModelNameFilter()
                .Take(x => DbFilter.And(x.ModelFilter, filter))
                .Else(() => filter);

            // Each load asks for PrimarySystemId, the union of the extra and configured attributes
            // (Union drops duplicates), and the Article attributes. It includes Room and Article,
            // and reads the results page by page.
            return occurrenceBuilder
                .Filter(modelFilter)
                .WithAttribute(mapper.GetDbProperty(x => x.PrimarySystemId))
                .WithAttributes(AdditionalAttributes.Union(config.AllGaltenixDbAttributes))
                .WithAttributes(DefaultArticleAttributes)
                .Including(o => o.Room)
                .Including(o => o.Article)
                .GetPaged();
        }
    }
}
