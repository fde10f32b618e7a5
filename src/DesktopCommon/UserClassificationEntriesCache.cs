/*
 * Caches classification entries for each permission level, grouped by classification type id and
 * loaded from the database the first time a level is requested. The backing dictionary comes from
 * a process-wide cache whose key includes the current user name, so instances created for the same
 * user share it. Any add, edit or delete of a ClassificationEntry published through the global
 * mediator, and any CacheClearEvent, empties every level so that the next request reloads it.
 * Dispose detaches these handlers and must be called so the instance stops receiving events.
 */
using Domain;
using Domain.Services;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Notification;
using static Frontend.Infrastructure.Notification.Messenger;
using Infrastructure.Caching;
using Infrastructure.Data;
using Infrastructure.ORM;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Desktop.Common
{
  public sealed class UserClassificationEntriesCache : IUserClassificationEntriesCache, IDisposable
  {
    /// <summary>
    /// Each value maps a classification type id to its entries ordered by Code. Wrapping it in a
    /// Lazy lets concurrent callers for the same level share one result.
    /// </summary>
    private readonly CacheDictionary<PermissionLevel, Lazy<Dictionary<int, List<ClassificationEntry>>>> cache;
    private readonly Func<ISqlExecuter> getExecuter;

    public UserClassificationEntriesCache(Func<ISqlExecuter> getExecuter, GetCurrentUserName currentUser)
    {
      // currentUser is read only once, here, so the cache key stays fixed for the life of this
      // instance.
      cache = Cache.Instance.GetOrCreateDictionary<PermissionLevel, Lazy<Dictionary<int, List<ClassificationEntry>>>>("UserClassificationEntriesCache" + currentUser());
      this.getExecuter = getExecuter;

      Mediator.Global.For<ClassificationEntry>().Added += OnClassificationEntryChanged;
      Mediator.Global.For<ClassificationEntry>().Deleted += OnClassificationEntryChanged;
      Mediator.Global.For<ClassificationEntry>().Edited += OnClassificationEntryChanged;
      GlobalMessenger.SubscribeTo<CacheClearEvent>(OnCacheClearEvent);
    }

    public IEnumerable<ClassificationEntry> AvailableClassificationEntries(int forClassificationTypeId, PermissionLevel forPermissionLevel)
    {
      // The Lazy with PublicationOnly publishes the first successful fetch and does not keep a failed
      // one; an extra Lazy that loses GetOrAdd is never evaluated, so no extra query runs.
      var newValue = new Lazy<Dictionary<int, List<ClassificationEntry>>>(() => FetchAvailableClassificationEntries(forPermissionLevel), LazyThreadSafetyMode.PublicationOnly);
      // A type id with no entries and no null marker is not in the dictionary, so the method
      // returns an empty sequence. Otherwise it returns a read-only wrapper over the cached list.
      if (cache.GetOrAdd(forPermissionLevel, newValue).Value.TryGetValue(forClassificationTypeId, out List<ClassificationEntry> entries))
        return entries.AsReadOnly();

      return Enumerable.Empty<ClassificationEntry>();
    }

    public void Clear()
    {
      // Drops all permission levels at once. Entries are not invalidated one at a time.
      cache.Clear();
    }

    public void Dispose()
    {
      // Handlers are removed by owner, which matches the method-group subscriptions made in the
      // constructor.
      Mediator.Global.For<ClassificationEntry>().Added.RemoveHandlerFor(this);
      Mediator.Global.For<ClassificationEntry>().Deleted.RemoveHandlerFor(this);
      Mediator.Global.For<ClassificationEntry>().Edited.RemoveHandlerFor(this);
      GlobalMessenger.UnsubscribeFrom<CacheClearEvent>(this);
    }

    /// <summary>
    /// getExecuter is invoked once for each of the two queries.
    /// </summary>
    private Dictionary<int, List<ClassificationEntry>> FetchAvailableClassificationEntries(PermissionLevel forPermissionLevel)
    {
      Dictionary<int, List<ClassificationEntry>> entries = new DbItemBuilder<ClassificationEntry>(new ClassificationEntryMapper(), getExecuter())
                                                                                              .Filter(ClassificationEntryFilters.GetUserClassificationFilter(forPermissionLevel))
                                                                                              .Including(i => i.ClassificationType)
                                                                                              .Get()
                                                                                              .ToList()
                                                                                              .GroupBy(ent => ent.ClassificationType.Id)
                                                                                              .ToDictionary(g => g.Key, g => g.OrderBy(e => e.Code).ToList());

      // Rows whose id is NULL mark types for which the user may leave the value unset. For
      // example, if type 5 holds [A, B], it becomes [null, A, B], and if type 7 has no entries, it
      // becomes [null].
      ISqlEnumerableResult unsettableTypes = getExecuter().Query("SELECT * FROM classification_entry_user_can_set_view WHERE permission <= :permission AND id IS NULL")
                                 .Arg("permission", (int)forPermissionLevel)
                                 .ExecuteQuery();
      while (!unsettableTypes.EOF)
      {
        int type = unsettableTypes.Get<int>("type_id");
        if (entries.ContainsKey(type))
        {
          // Inserting at index 0 keeps the empty choice ahead of the Code ordering.
          entries[type].Insert(0, null);
        }
        else
        {
          entries.Add(type, new List<ClassificationEntry>(1) { null });
        }
        // Advances the result to the next row. Without this the EOF check never changes and the
        // loop never ends.
        unsettableTypes.Skip(1);
      }

      return entries;
    }

    private void OnCacheClearEvent(CacheClearEvent e)
    {
      Clear();
    }

    private void OnClassificationEntryChanged(IReadOnlyCollection<ClassificationEntry> entries)
    {
      Clear();
    }
  }
}
