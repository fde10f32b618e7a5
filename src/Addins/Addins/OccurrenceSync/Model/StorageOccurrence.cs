/*
 * Keeps article occurrences in the database for the sync add-in. The reader fetches them with a
 * lazily built attribute list, the create and room services create them, a database function
 * copies them, and the persister saves or deletes them. Every fetch and reload passes
 * LoadedAttributes, so returned occurrences carry the same set of attributes. Quantity changes
 * either set values directly or spread a difference over a group of occurrences, skipping those
 * that are read-only for the current user.
 */
using Domain;
using Domain.Services;
using Domain.Services.EquipmentLists;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Syntax;
using Integration.Concepts.Syntax;
using Integration.Concepts;
using Integration.Concepts.Components.Services;
using Languages;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;


namespace AddIns.OccurrenceSync.Model
{
  public class StorageOccurrence : IStorageOccurrence<Occurrence>, IStorageAnyOccurrence<Occurrence>
  {
    private readonly ReaderOccurrence reader;
    private readonly ICreateOccurrenceService serviceCreate;
    private readonly IOccurrenceRoomService serviceAddToRoom;
    private readonly IEquipmentListTypeService serviceEquipmentListType;
    private readonly IDbItemPersister<Occurrence> persister;
    private readonly IItemPropertyMapper<Occurrence> mapperRoomOccurrence;
    private readonly ISqlExecuter sqlExecuter;
    private readonly IUserPermission currentUser;
    private readonly LoadOccurrencesFilter filter;
    private readonly IList<IAttributeDefinition> extraAttributes;
    private readonly IDbItemBuilder<Occurrence> readerRoomOccurrence;
    /// <summary>
    /// Built on the first read of LoadedAttributes and reused after that; null means it has not
    /// been built yet.
    /// </summary>
    private List<AttributeDefinition> loadedAttributes;


    public StorageOccurrence(ReaderOccurrence readerOccurrence,
      ICreateOccurrenceService serviceCreate, IOccurrenceRoomService serviceAddToRoom, IDbItemBuilder<Occurrence> readerRoomOccurrence, IEquipmentListTypeService serviceEquipmentListType,
      IItemPropertyMapper<Occurrence> mapperRoomOccurrence, IDbItemPersister<Occurrence> persister, ISqlExecuter sqlExecuter, IUserPermission currentUser, LoadOccurrencesFilter filter, IAttributeConfiguration config)
    {
      this.reader = readerOccurrence;
      this.readerRoomOccurrence = readerRoomOccurrence;
      this.serviceEquipmentListType = serviceEquipmentListType;
      this.filter = filter;
      this.currentUser = currentUser;
      // Taken once at construction and later joined into LoadedAttributes.
      extraAttributes = config.AllGaltenixDbAttributes.AsList();
      this.sqlExecuter = sqlExecuter;
      this.serviceCreate = serviceCreate;
      this.serviceAddToRoom = serviceAddToRoom;
      this.persister = persister;
      this.mapperRoomOccurrence = mapperRoomOccurrence;
    }


    /// <summary>
    /// Combines five sources into one list that every read and reload in this class uses: the
    /// configured extra attributes, all properties of the owner and priority related mappers, the
    /// sub-article count attribute and the GUID attribute.
    /// </summary>
    protected IReadOnlyCollection<AttributeDefinition> LoadedAttributes
    {
      get
      {
        if (loadedAttributes != null)
        {
          return loadedAttributes;
        }

        loadedAttributes = new List<AttributeDefinition>();
        loadedAttributes.AddRange(extraAttributes.Cast<AttributeDefinition>());
        loadedAttributes.AddRange(mapperRoomOccurrence.GetRelatedMapper(x => x.Owner).GetAllProperties());
        loadedAttributes.AddRange(mapperRoomOccurrence.GetRelatedMapper(x => x.Priority).GetAllProperties());
        loadedAttributes.Add(AttributeDefinitionNumberOfSubArticles);
        // The cast requires the builder's mapper to be an OccurrenceMapper; any other mapper makes
        // this getter throw.
        loadedAttributes.Add((AttributeDefinition) ((OccurrenceMapper) readerRoomOccurrence.Mapper).GuidAttribute());
        return loadedAttributes;
      }
    }

    protected AttributeDefinition AttributeDefinitionNumberOfSubArticles => mapperRoomOccurrence.GetPropertyRecursiveById("article_id_no_sub_articles");


    #region IStorage<Room> Members //###################################################################

    /// <summary>
    /// Only a Room is accepted; any other AbstractRoom subtype fails the cast.
    /// </summary>
    public IEnumerable<Occurrence> FetchFromDb(AbstractRoom abstractRoom)
    {
      return reader.FetchByRoom((Room) abstractRoom, LoadedAttributes, filter);
    }

    #endregion

    #region IStorageAnyOccurrence Members //###################################################################

    public Maybe<Occurrence> FetchFromDb(int quantityId)
    {
      return reader.FetchByQuantityId(quantityId, LoadedAttributes);
    }

    #endregion


    /// <summary>
    /// The occurrence is saved before a list is found, so it is deleted again when an error is
    /// returned after that point.
    /// </summary>
    public Result<Occurrence> CreateOccurrence(Article article, AbstractRoom abstractRoom, int quantity)
    {
      var room = (Room) abstractRoom;

      var occurrence = serviceCreate.AddSaveOccurrence(article, quantity);
      if (occurrence == null)
      {
        return Result<Occurrence>.Error(Languages.Language.GetLang("LANG_FAILED_TO_CREATE_OCCURRENCE"));
      }

      // Chooses the list type from the room and the article's responsibility code; null means no
      // list fits.
      var equipmentListType = serviceEquipmentListType.GetBestListToAddTo(room, article.ResponsibilityCode);
      if (equipmentListType == null)
      {
        persister.Delete(occurrence);
        return Result<Occurrence>.Error(Languages.Language.GetLang("LANG_NO_EQUIPMENT_LIST"));
      }

      // A category is optional: when none is found the occurrence keeps its current CategoryId.
      if (serviceEquipmentListType.TryGetCategory(equipmentListType, article, out var category))
      {
        occurrence.CategoryId = category.Id;
      }

      // Creates the room's equipment list if it is missing, then saves the link; on failure the
      // service's exception is passed on.
      var result = serviceAddToRoom.SetRoomRelationForOccurrence(occurrence, room, equipmentListType.Id);
      if (!result.HasValue)
      {
        persister.Delete(occurrence);
        return Result<Occurrence>.Error(result.Exception);
      }

      // Reloads the linked occurrence so it carries the same attributes as fetched ones.
      readerRoomOccurrence.Reload(result.Value, LoadedAttributes);

      return Result.OK(result.Value);
    }


    public Result<Occurrence> Copy(Occurrence occurrence, AbstractRoom room, int newQuantity, int newExistingQuantity)
    {
      int newQuantityId;
      // Keys match the :p_ placeholders in the query below.
      var p = new ParamDictionary {{"p_qid", occurrence.Id}, {"p_qty", newQuantity}, {"p_exist_qty", newExistingQuantity}
      };

      // The database function copies the occurrence with the new quantities and returns the new
      // row's id as new_qty_id; a failed query or an empty result ends the copy with the
      // executer's error.
      using (var result = sqlExecuter.ExecuteQuery("SELECT copy_article_occurrence_by_occurrence_id(:p_qid, :p_qty, :p_exist_qty) AS new_qty_id", p))
      {
        if (result.Success && !result.EOF)
        {
          newQuantityId = result.FieldGetIntByName("new_qty_id");
        }
        else
        {
          return Result<Occurrence>.Error(result.Error.ToString());
        }
      }

      // Reads the copy back by its new id; if it is not found, the message carries both the new id
      // and the requested quantity.
      return FetchFromDb(newQuantityId)
        .Take(Result.OK)
        .Else(() => Result<Occurrence>.Error(string.Format(Languages.Language.GetLang("LANG_UNABLE_TO_RELOAD_THE_OCCURRENCE"), newQuantityId, newQuantity)));
    }


    /// <summary>
    /// Sets both quantities in memory and saves them; the persister's save result is returned.
    /// </summary>
    public bool ChangeQuantity(Occurrence occurrence, int newQuantity, int newExistingQuantity)
    {
      occurrence.Quantity = newQuantity;
      occurrence.ExistingQuantity = newExistingQuantity;

      return persister.Save(occurrence);
    }


    /// <summary>
    /// Only Quantity changes here; ExistingQuantity is left as is, and if the save fails the object
    /// still holds newCount.
    /// </summary>
    public Result<Occurrence> AdjustDbQuantity(Occurrence occurrence, int newCount)
    {
      occurrence.Quantity = newCount;
      if (persister.Save(occurrence))
      {
        return Result.OK(occurrence);
      }

      return Result<Occurrence>.Error(Languages.Language.GetLang("LANG_UNABLE_TO_UPDATE_GALTENIX_WITH_QUANTITY"));
    }


    public bool DeleteOccurrence(Occurrence dbItem)
    {
      return persister.Delete(dbItem);
    }


    /// <summary>
    /// Moves the total quantity of a group to the given value. An increase goes to the first
    /// editable occurrence. A decrease takes from editable ones in order, lowering the first that
    /// holds more than still needed and deleting those that hold the same or less. Example:
    /// editable quantities 2 and 5 with target 4 give diff -3. The 2 is deleted, leaving 1 to
    /// subtract, then the 5 becomes 4.
    /// </summary>
    public bool TryUpdateQuantity(IEnumerable<Occurrence> occurrences, int quantity, out IEnumerable<Occurrence> remaining)
    {
      var toBeRemoved = new List<Occurrence>();
      // An empty sequence also throws, since All is true for no elements.
      if (occurrences.All(o => o.IsReadOnly(currentUser)))
      {
        throw new InvalidOperationException("The occurrences is not deletable.");
      }

      if (quantity < 1)
      {
        throw new ArgumentOutOfRangeException(nameof(quantity), "Can not set quantity to less than 1. Use Delete instead");
      }

      bool success = true;
      // diff is measured over all occurrences, read-only ones included, while only editable ones
      // are changed below.
      var diff = quantity - occurrences.Sum(o => o.Quantity);
      if (diff == 0)
      {
        throw new ArgumentOutOfRangeException(nameof(quantity), "The count is the same");
      }

      if (diff > 0)
      {
        var first = occurrences.FirstOrDefault(o => !o.IsReadOnly(currentUser));
        if (first != null)
        {
          first.Quantity += diff;
          success &= persister.Save(first);
        }
        else
        {
          success = false;
        }
      }

      if (diff < 0)
      {
        var valueToSubtract = diff * -1;
        var occurrencesList = occurrences.Where(o => !o.IsReadOnly(currentUser)).ToList();

        // Checked first so that no row is touched when the editable occurrences cannot cover the
        // decrease.
        if (occurrencesList.Sum(o => o.Quantity) >= valueToSubtract)
        {
          while (valueToSubtract > 0 && occurrencesList.Any())
          {
            var occurrence = occurrencesList.First();

            if (occurrence.Quantity > valueToSubtract)
            {
              occurrence.Quantity -= valueToSubtract;
              // If this save fails, valueToSubtract is unchanged and the loop moves on, with this
              // occurrence already lowered in memory.
              if (persister.Save(occurrence))
              {
                valueToSubtract = 0;
              }
            }
            else
            {
              var toSubtract = occurrence.Quantity;
              if (persister.Delete(occurrence))
              {
                valueToSubtract -= toSubtract;
                toBeRemoved.Add(occurrence);
              }
            }

            // Each pass drops the handled occurrence, so the loop ends when the decrease is met or
            // the list runs out.
            occurrencesList.Remove(occurrence);
          }

          // Any failed save or delete that leaves part of the decrease unapplied makes the result
          // false.
          success &= valueToSubtract == 0;
        }
        else
        {
          // Calculated that the operation will fail due to not entrough quantity in the available occurrences / lines
          success = false;
        }
      }


      // Lazy: the filter runs when remaining is enumerated, over the original sequence minus the
      // deleted occurrences.
      remaining = occurrences.Where(x => !toBeRemoved.Contains(x));

      return success;
    }


    /// <summary>
    /// Attempts every deletion even after a failure; remaining holds only the occurrences whose
    /// delete returned false.
    /// </summary>
    public bool TryDeleteAll(IEnumerable<Occurrence> toBeDeleted, out IEnumerable<Occurrence> remaining)
    {
      bool success = true;
      var localRemaining = new List<Occurrence>();
      foreach (var occ in toBeDeleted)
      {
        if (!persister.Delete(occ))
        {
          localRemaining.Add(occ);
          success = false;
        }
      }

      remaining = localRemaining;

      return success;
    }
  }
}
