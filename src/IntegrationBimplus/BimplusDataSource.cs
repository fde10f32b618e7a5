namespace Integration.Bimplus
{
    using Http.Dtos;
    using ConfigSettings;
    using Concepts;
    using Concepts.ExternalDataSources;
    using Concepts.Model;
    using Domain;
    using Domain.Services;
    using ExternalAttributes;
    using Infrastructure.Caching;
    using Infrastructure.Extensions;
    using Infrastructure.ORM;
    using Languages;
    using Microsoft.Extensions.Options;
    using Rooms;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Manages data exchange between galtenix and bimplus; the subclass that signs in and out tells
    /// whether it is connected.
    /// </summary>
    public abstract class BimplusDataSource : IBimplusDataSource
    {
        /// <summary>
        /// Options are read on each attribute load through Value and are not captured once at
        /// construction.
        /// </summary>
        private readonly IOptions<BimplusSyncOptions> bimplusSyncOption;
        private readonly IExternalDataSourceValidator validator;
        /// <summary>
        /// Only Room has a handler. Each handler is built lazily on first request and then reused
        /// for the life of this data source.
        /// </summary>
        private readonly Dictionary<Type, Lazy<IExternalObjectHandler>> handlerFactories = new Dictionary<Type, Lazy<IExternalObjectHandler>>();
        private readonly BimplusCache cache = new BimplusCache();

        /// <summary>
        /// Initializes a new instance of the <see cref="BimplusDataSource" /> class.
        /// </summary>
        /// <param name="bimplusApi">The Bimplus API service</param>
        /// <param name="bimplusSyncOption">The bimplus syncronization options</param>
        /// <param name="validator">The validator.</param>
        /// <param name="roomHandler">The room handler factory method.</param>
        protected BimplusDataSource(IBimplusApi bimplusApi, IOptions<BimplusSyncOptions> bimplusSyncOption, IExternalDataSourceValidator validator, Func<BimplusRoomHandler> roomHandler)
        {
            Api = bimplusApi;
            this.bimplusSyncOption = bimplusSyncOption;
            this.validator = validator;

            // The factory is not invoked until a handler for Room is first requested.
            this.handlerFactories[typeof(Room)] = new Lazy<IExternalObjectHandler>(() => roomHandler());
        }

        /// <summary>
        /// Gets the name of the model supported by the bimplus data source.
        /// </summary>
        /// <value>
        /// The name of the model.
        /// </value>
        /// <remarks>
        /// Bimplus imports the complete file, so we don't differentiate per model
        /// </remarks>
        public string ModelName => string.Empty;

        /// <summary>
        /// Gets the name of the Bimplus data source.
        /// </summary>
        public string Name => "Bimplus";

        public abstract bool IsConnected { get; }

        public abstract event Action<IExternalDataSource> ConnectionChanged;

        /// <summary>
        /// Gets the Bimplus API service.
        /// </summary>
        /// <value>
        /// The Bimplus API.
        /// </value>
        protected IBimplusApi Api { get; }

        /// <summary>
        /// Gets all attributes available for rooms
        /// </summary>
        /// <returns>A dictionary of all available room attributes as a mapping from id to external attribute definition</returns>
        public async Task<IReadOnlyDictionary<string, IExternalAttributeDefinition>> GetAllRoomAttributesAsync()
        {
            // The check and the add are not atomic, so concurrent callers may both load. TryAdd
            // keeps the first result and a later one is dropped.
            if (!this.cache.TryGetRoomExternalAttribute(out var attributes))
            {
                attributes = await this.ReadExternalRoomAttributesAsync(this.bimplusSyncOption.Value);
                this.cache.TrySetRoomExternalAttribute(attributes);
            }

            return attributes;
        }

        /// <summary>
        /// Gets the object handler.
        /// </summary>
        /// <typeparam name="TItem">The type of the t item.</typeparam>
        /// <typeparam name="TExternalItem">The type of the t external item.</typeparam>
        /// <returns>The object handler for the item type</returns>
        public IExternalObjectHandler<TItem, TExternalItem> GetObjectHandler<TItem, TExternalItem>()
            where TItem : DbParametricItem
            where TExternalItem : class, IExternalItem
        {
            // If the data source fails validation, no handler is returned at all, even for a
            // supported type.
            if (!this.validator.Validate(this))
            {
                return null;
            }

            if (this.handlerFactories.TryGetValue(typeof(TItem), out var handler))
            {
                // The cast throws if the type arguments do not match the stored handler. Room
                // expects BimplusRoomHandler's own types.
                return (IExternalObjectHandler<TItem, TExternalItem>)handler.Value;
            }

            return null;
        }

        /// <summary>
        /// Clears only the room attribute map. The cached global attribute list is left in place.
        /// </summary>
        protected void FlushCache()
        {
            this.cache.Reset();
        }

        /// <summary>
        /// Reads the external room attributes from Bimplus.
        /// </summary>
        /// <param name="options">The Bimplus synchronization options containing template, team, and project information.</param>
        /// <returns>A map of external attribute names and their respective definitions</returns>
        private async Task<IReadOnlyDictionary<string, IExternalAttributeDefinition>> ReadExternalRoomAttributesAsync(BimplusSyncOptions options)
        {
            var globalBimplusAttributes = await this.GetGlobalBimplusAttributesAsync();
            var configuredRoomAttributes = await this.GetConfiguredRoomAttributesAsync(options.TeamSlug, options.PropertyTemplateId);
            var usedAttributesLookup = await this.GetUsedRoomAttributesAsync(options.TeamSlug, options.ProjectId);
            // These are the ids already covered by the template, so the same attribute is not also
            // emitted as uncategorized.
            var configuredAttributeIdLookup = configuredRoomAttributes.SelectMany(attrGroup => attrGroup.FreeAttributes, (attrGroup, attr) => attr.Id).ToHashSet();
            // Global attributes that the template does not configure are kept only if some room
            // uses them or they are in AlwaysIncludeAttribute. The rest are dropped.
            var unconfiguredUsedAttributes = globalBimplusAttributes
                .Where(attr => (usedAttributesLookup.ContainsKey(attr.Id) || AlwaysIncludeAttribute.Contains(attr.Id)) && !configuredAttributeIdLookup.Contains(attr.Id));
            var configuredBimplusRoomAttributes = ExternalAttributeConverter.BuildExternalAttributes(configuredRoomAttributes);
            var unconfiguredBimplusRoomAttributes = ExternalAttributeConverter.BuildExternalAttributes(unconfiguredUsedAttributes, Language.Get("LANG_UNCATEGORIZED"));
            var result = configuredBimplusRoomAttributes.Concat(unconfiguredBimplusRoomAttributes);
            // ToDictionary throws if two definitions share a StringId, for example the same
            // attribute in two template groups.
            return result.ToDictionary(key => key.StringId, StringComparer.Ordinal);
        }

        /// <summary>
        /// Gets the bimplus attributes.
        /// </summary>
        /// <returns>All attributes available for any object in bimplus</returns>
        private async Task<IReadOnlyCollection<AttributeDto>> GetGlobalBimplusAttributesAsync()
        {
            IReadOnlyCollection<AttributeDto> bimplusAttributes;
            // The global attribute list goes into a process-wide cache value. It is fetched only
            // when that value is dirty.
            if (!this.cache.GlobalBimplusAttributes.IsDirty)
            {
                bimplusAttributes = this.cache.GlobalBimplusAttributes.Value;
            }
            else
            {
                bimplusAttributes = (await this.Api.GetGlobalAttributesAsync()).AsList();
                this.cache.GlobalBimplusAttributes.Value = bimplusAttributes;
            }

            return bimplusAttributes.AsList();
        }

        /// <summary>
        /// Gets the configured bimplus attributes.
        /// </summary>
        /// <param name="teamSlug">The team slug.</param>
        /// <param name="propertyTemplateId">The property template identifier.</param>
        /// <returns>The attributes configured for bimplus rooms</returns>
        private async Task<IEnumerable<AttributeGroupDto>> GetConfiguredRoomAttributesAsync(string teamSlug, Guid propertyTemplateId)
        {
            var bimplusConfiguredAttributes = await this.Api.GetRoomAttributesAsync(teamSlug, propertyTemplateId);

            // The template can hold groups for other element types, so only groups that include
            // the room type are kept.
            return bimplusConfiguredAttributes.Where(attrGroup => AttributeGroupForElementType(attrGroup.ElementTypes, BimplusApi.RoomElementTypeId));
        }

        /// <summary>
        /// Gets the used bimplus attributes.
        /// </summary>
        /// <param name="teamSlug">The team slug.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>A mapping from the object id to the attribute dto for all attributes that are used on at least one room in the project</returns>
        private async Task<IReadOnlyDictionary<Guid, AttributeDto>> GetUsedRoomAttributesAsync(string teamSlug, Guid projectId)
        {
            var bimplusUsedAttributes = await this.Api.GetProjectAttributesForRoomAsync(teamSlug, projectId);

            // ToDictionary throws if the service returns the same attribute id twice.
            return bimplusUsedAttributes.ToDictionary(key => key.Id);
        }

        private bool AttributeGroupForElementType(IEnumerable<ElementTypeDto> attributeGroupElementTypes, Guid elementTypeId)
        {
            return attributeGroupElementTypes.Where(elementType => elementType.Id == elementTypeId).Any();
        }

        /// <summary>
        /// These room attributes are offered even when no room in the project uses them yet.
        /// </summary>
        private static readonly HashSet<Guid> AlwaysIncludeAttribute = new HashSet<Guid>
        {
            BimPlusRoomAttributeIds.FunctionId,
            BimPlusRoomAttributeIds.NetFloorAreaId,
            BimPlusRoomAttributeIds.NetPermimeterId,
            BimPlusRoomAttributeIds.HeightId,
        };

        /// <summary>
        /// Both stores are static and named in the global Cache, so they are shared by every
        /// BimplusDataSource instance in the process.
        /// </summary>
        private sealed class BimplusCache
        {
            private static readonly CacheDictionary<Type, IReadOnlyDictionary<string, IExternalAttributeDefinition>> ExternalAttributeCache =
                Cache.Instance.GetOrCreateDictionary<Type, IReadOnlyDictionary<string, IExternalAttributeDefinition>>("BimplusCacheExternalAttributeCache");

            private static readonly CacheValue<IReadOnlyCollection<AttributeDto>> GlobalBimplusAttributesCache =
                Cache.Instance.GetOrCreateValue<IReadOnlyCollection<AttributeDto>>("BimplusCacheGlobalBimplusAttributesCache");

            public CacheValue<IReadOnlyCollection<AttributeDto>> GlobalBimplusAttributes => GlobalBimplusAttributesCache;

            public bool TryGetRoomExternalAttribute(out IReadOnlyDictionary<string, IExternalAttributeDefinition> result)
            {
                // Keyed by the BimplusRoom type, so only one room attribute map exists per
                // process, whatever team or project is configured.
                return ExternalAttributeCache.TryGetValue(typeof(BimplusRoom), out result);
            }

            public bool TrySetRoomExternalAttribute(IReadOnlyDictionary<string, IExternalAttributeDefinition> result)
            {
                return ExternalAttributeCache.TryAdd(typeof(BimplusRoom), result);
            }


            public void Reset()
            {
                ExternalAttributeCache.Clear();
            }
        }
    }
}
