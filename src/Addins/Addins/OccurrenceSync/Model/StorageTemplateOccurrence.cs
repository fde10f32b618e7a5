/*
 * Loads, creates, changes and deletes template occurrences through an injected reader and
 * persister. FetchFromDb filters by room plus optional conditions chosen by the
 * LoadOccurrencesFilter flags, and reads items with the attribute set from RequiredAttributes.
 * That set is built once and cached. CreateOccurrence picks an equipment list, builds an unsaved
 * occurrence, saves it, then reloads it with the same attributes, so created and fetched
 * occurrences carry the same data. Quantity changes and deletes write straight through the
 * persister and report success as a bool or a Result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Domain.Services;
using Domain.Services.EquipmentLists;
using Domain.Validations;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Filter;
using Infrastructure.ORM.Internal;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Syntax;
using Integration.Concepts;
using Languages;

namespace AddIns.OccurrenceSync.Model
{
    /// <summary>
    ///     Handles occurrences stored in the GALTENIX database.
    /// </summary>
    public class StorageTemplateOccurrence
    {
        private readonly IDbItemBuilder<TemplateOccurrence> reader;
        private readonly IDbItemPersister<TemplateOccurrence> persister;
        private readonly IItemPropertyMapper<TemplateOccurrence> mapper;
        private readonly ICreateTemplateOccurrenceService serviceCreate;
        private readonly IEquipmentListTypeService serviceEquipmentList;
        /// <summary>
        /// Flags fixed at construction; they decide what every FetchFromDb call hides.
        /// </summary>
        private readonly LoadOccurrencesFilter filter;
        /// <summary>
        /// Resolved only when RequiredAttributes is first read, not when this object is built.
        /// </summary>
        private readonly Lazy<IAttributeConfiguration> config;

        public StorageTemplateOccurrence(
            IDbItemBuilder<TemplateOccurrence> reader,
            ICreateTemplateOccurrenceService serviceCreate,
            IEquipmentListTypeService serviceEquipmentList,
            IDbItemPersister<TemplateOccurrence> persister,
            IItemPropertyMapper<TemplateOccurrence> mapper,
            LoadOccurrencesFilter filter,
            Lazy<IAttributeConfiguration> config) 
        {
            this.reader = reader;
            this.serviceCreate = serviceCreate;
            this.serviceEquipmentList = serviceEquipmentList;
            this.mapper = mapper;
            this.filter = filter;
            this.config = config;
            this.persister = persister;
        }

        /// <summary>
        /// Null until RequiredAttributes is first read, then reused for the life of this instance,
        /// so later configuration changes are not picked up.
        /// </summary>
        private List<AttributeDefinition> requiredAttributes;

        protected IReadOnlyCollection<AttributeDefinition> RequiredAttributes
        {
            get
            {
                if (requiredAttributes != null)
                {
                    return requiredAttributes;
                }

                // Starts from all configured attributes; the equipment list type and sub-article
                // count are added with AddUnique because either may already be in the configured
                // set.
                requiredAttributes = new List<AttributeDefinition>();

                requiredAttributes.AddRange(config.Value.AllGaltenixDbAttributes.Cast<AttributeDefinition>());
                requiredAttributes.AddUnique(mapper.GetProperty<EquipmentListType>(x => x.EquipmentListType));

                requiredAttributes.AddUnique(AttributeDefinitionNumberOfSubArticles);

                return requiredAttributes;
            }
        }

        /// <summary>
        /// Looked up by id on every read of this property; only RequiredAttributes keeps the
        /// result.
        /// </summary>
        protected AttributeDefinition AttributeDefinitionNumberOfSubArticles =>
            mapper.GetPropertyRecursiveById("article_id_no_sub_articles");


        public IEnumerable<AbstractOccurrence> FetchFromDb(AbstractRoom abstractRoom)
        {

                // Any room that is not a RoomTemplate makes this cast throw InvalidCastException.
                var roomTemplate = (RoomTemplate) abstractRoom;
                var filterForRooms = DbFilter.For<TemplateOccurrence>(x => x.Where(o => o.RoomTemplate).IsEqualTo(roomTemplate.Id));
                // Stays null when neither hiding flag is set and is passed to DbFilter.And that
                // way.
                DbFilter filterOfOccurrenceAttributes = null;

                if (filter.HasFlag(LoadOccurrencesFilter.HideNotToBeModeled))
                {
                    filterOfOccurrenceAttributes = DbFilter.For<TemplateOccurrence>(
                        x => x.Where(o =>
                            o.Article.ToBeModeled).IsTrue());
                }

                // With both flags set the result is to-be-modeled AND no sub-articles; with only
                // this flag the first operand is still null.
                if (filter.HasFlag(LoadOccurrencesFilter.HideSubArticles))
                {
                    filterOfOccurrenceAttributes =
                        DbFilter.And(filterOfOccurrenceAttributes, TemplateOccurrenceFilters.GetNoSubArticlesFilter());
                }

                var filters = DbFilter.And(filterForRooms, filterOfOccurrenceAttributes);

                // Uses the same attribute set as the reload in CreateOccurrence.
                return reader.GetItems(RequiredAttributes, filters);
        }

        /// <summary>
        /// Creates an <see cref="TemplateOccurrence"/> and stores it in the GALTENIX database.
        /// </summary>
        /// <returns>Created and stored <see cref="TemplateOccurrence"/> if succeeded, otherwise an error result.</returns>
        public Result<TemplateOccurrence> CreateOccurrence(Article article, AbstractRoom abstractRoom, int quantity)
        {
            // A null list ends the call with an error before any occurrence is built, so nothing
            // is saved.
            var equipmentList = serviceEquipmentList.GetBestListToAddTo((RoomTemplate) abstractRoom, article.ResponsibilityCode);
            if (equipmentList is null)
            {
                return Result<TemplateOccurrence>.Error(Language.GetLang("LANG_NO_EQUIPMENT_LIST"));
            }
            var newOccurrence = serviceCreate.CreateUnsavedTemplateOccurrence(article, new Quantity(quantity), (RoomTemplate) abstractRoom, equipmentList);
            var result = persister.Save(newOccurrence);
            if (!result)
            {
                return Result<TemplateOccurrence>.Error(Language.GetLang("LANG_CREATE_OCCURRENCE_FAILED"));
            }
            // Reloads after a successful save so the returned object has the attributes that
            // FetchFromDb would load.
            reader.Reload(newOccurrence, RequiredAttributes);
            return Result.OK(newOccurrence);
        }

        /// <summary>
        /// Updates an occurrence's quantity and existing quantity and saves it to the GALTENIX database.
        /// </summary>
        public bool ChangeQuantity(TemplateOccurrence occurrence, int newQuantity, int newExistingQuantity)
        {
            // The object is changed in memory before saving; if Save returns false it still holds
            // the new values.
            occurrence.Quantity = newQuantity;
            occurrence.ExistingQuantity = newExistingQuantity;
            return persister.Save(occurrence);
        }

        /// <summary>
        /// Adjusts allways the quantity of the <paramref name="occurrence"/> to <paramref name="newCount"/>.
        /// </summary>
        /// <param name="occurrence">The occurrence to be adjusted.</param>
        /// <param name="newCount">The new count for the occurrence.</param>
        public Result<TemplateOccurrence> AdjustDbQuantity(TemplateOccurrence occurrence, int newCount)
        {
            // Only Quantity is set here; ExistingQuantity is left as it was, unlike in
            // ChangeQuantity.
            occurrence.Quantity = newCount;
            var result = persister.Save(occurrence);
            if (result) { return Result.OK(occurrence); }

            return Result<TemplateOccurrence>.Error(Language.GetLang("LANG_UNABLE_TO_UPDATE_GALTENIX_WITH_QUANTITY"));
        }

        public bool DeleteOccurrence(TemplateOccurrence dbItem) => persister.Delete(dbItem);

        /// <summary>
        /// Keeps going after a failed delete. With three items where only the second fails, it
        /// returns false and remaining holds just that item; empty input returns true with an empty
        /// remaining.
        /// </summary>
        public bool TryDeleteAll(IEnumerable<TemplateOccurrence> toBeDeleted,
            out IEnumerable<TemplateOccurrence> remaining)
        {
            var status = true;
            // Built as a list so remaining is complete when returned, and toBeDeleted is
            // enumerated only once.
            IList<TemplateOccurrence> remainingItems = new List<TemplateOccurrence>();
            foreach (var templateOccurrence in toBeDeleted)
            {
                var deleteStatus = persister.Delete(templateOccurrence);
                if (deleteStatus) continue;
                remainingItems.Add(templateOccurrence);
                status = false;
            }
            remaining = remainingItems;
            return status;
        }
    }
}
