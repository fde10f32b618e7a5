using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Perspective;
using Domain;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Notification;
using Infrastructure;
using Infrastructure.Caching;
using Infrastructure.ORM;
using Infrastructure.Threads;

namespace Desktop.Common
{
	/// <summary> Cache for items, which are created from <see cref="DataLoader"/> and queried from database. </summary>
	public class ItemsCache : ItemCacheBase, INotThreadSafeItemCache, INotifyingItemCache
	{
		/// <summary>
		/// Keyed by item type; each value loads its items lazily on first access. The shared named
		/// cache means every instance sees the same entries.
		/// </summary>
		private readonly NamedCache<Type, SafeLazy<IEnumerable>> cache = Infrastructure.Caching.NamedCache.GetOrCreate<Type, SafeLazy<IEnumerable>>(ItemsCacheName);

		/// <summary> Most recently constructed instance; the mediator handlers forward to it. </summary>
		private static ItemsCache current;

		static ItemsCache()
		{
			// Hook up mediators once so cached types are subscribed to or unsubscribed from their changes.
			MediatorList.Instance.MediatorCreated += m_ => current?.MediatorChanged(m_, nameof(MediatorList.SubscribeToChanges));
			MediatorList.Instance.MediatorRemoved += m_ => current?.MediatorChanged(m_, nameof(MediatorList.UnsubscribeFromChanges));
		}

		/// <summary> Creates an <see cref="ItemsCache"/> instance and clears cache of any previous content. </summary>
		/// <param name="mapperFactory"></param>
		/// <param name="mapperBuilderFactory"></param>
		public ItemsCache(IDbItemMapperFactory mapperFactory, IDbItemBuilderFactory mapperBuilderFactory) : base(mapperFactory, mapperBuilderFactory)
		{
			// This instance becomes the handlers' target before the clear below, so mediators removed
			// by ClearMediators still reach MediatorChanged.
			current = this;
			// Starts empty so a new instance never serves items loaded under an earlier instance.
			cache.Clear();
			MediatorList.Instance.ClearMediatorsAsync().GetAwaiter().GetResult();
			// A fresh event drops any subscribers left on the previous instance's event.
			ItemCacheCleared = new WeakEvent<Type>();
		}

		/// <summary> Name of cache. </summary>
		public const string ItemsCacheName = "ItemsCache";

		/// <summary> Fired with the type whose cached items were cleared. </summary>
		public WeakEvent<Type> ItemCacheCleared { get; set; }

		/// <summary> Method for clearing cache of a parametric item class. </summary>
		/// <returns> Is item(s) cache cleared. </returns>
		public override bool ClearCache<T>()
		{
			var type = typeof(T);
			// Returns false when the type was never cached, so no handlers are removed and nobody
			// is notified.
			var result = cache.TryRemove(type);
			if (result == false)
			{
				return false;
			}

			// Unsubscribes only after a successful removal; DoGetItems subscribes again when the
			// type is next loaded.
			MediatorList.Instance.RemoveHandlersFromAllMediatorsFor<T>(this);
			ItemCacheCleared.Fire(typeof(T));

			return true;
		}

		/// <summary> Method for clearing an item from cache. </summary>
		/// <typeparam name="T"> Type of parametric item. </typeparam>
		/// <param name="item"> Parametric item. </param>
		/// <returns> Is item cleare. </returns>
		bool INotThreadSafeItemCache.ClearItem<T>(T item)
		{
			// Goes through GetOrAddLazy, so removing from a type not yet cached first loads its
			// whole collection.
			var list = (ICollection<T>)GetOrAddLazy<T>().Value;
			return list.Remove(item);
		}

		/// <summary> Method for clearing global cache. </summary>
		public override void Clear()
		{
			// Keys are taken before Clear, otherwise there would be nothing to report to
			// subscribers.
			var keys = cache.Keys();
			cache.Clear();

			foreach (var type in keys)
			{
				ItemCacheCleared.Fire(type);
			}
		}

		/// <summary> Determines if the cache allows for caching of type <paramref name="cacheItem"/>. Used to limit caching if only some things should be cached; defaults to always returning true. </summary>
		/// <param name="cacheItem"> Type to cache into </param>
		/// <returns> boolean </returns>
		protected override bool CanCacheType(Type cacheItem) => true;

		/// <summary> Method for accessing cache. If cache is empty, it gets populated. </summary>
		/// <typeparam name="T"> Type of parametric item. </typeparam>
		/// <returns> Collection of parametric items. </returns>
		protected override IEnumerable<T> DoGetItems<T>()
		{
			var returnEnumerable = base.DoGetItems<T>();
			// Subscribing after the base load means a failing load leaves no subscription for the
			// type.
			MediatorList.Instance.AddSubscriptionsToAllMediatorsFor<T>(this);
			return returnEnumerable;
		}

		/// <summary> Gets or adds an item/collection of invidual items. </summary>
		/// <typeparam name="T"> Type of parametric item. </typeparam>
		/// <returns> Item/collection of items. </returns>
		protected override SafeLazy<IEnumerable> GetOrAddLazy<T>()
		{
			// A new lazy is built on every call but only the stored one is evaluated, so items
			// load at most once per entry.
			return cache.GetOrAdd(typeof(T), new SafeLazy<IEnumerable>(() => DoGetItems<T>()));
		}

		/// <summary>
		/// Applies the named MediatorList method to every cached type through reflection, because
		/// the type is only known at run time.
		/// </summary>
		private void MediatorChanged(Mediator mediator, string callbackMethod)
		{
			// Iterates over a snapshot so the cache may change while callbacks run.
			foreach (var kvp in cache.ToArray())
			{
				typeof(MediatorList).GetMethod(callbackMethod).MakeGenericMethod(kvp.Key).Invoke(this, new object[] { this, mediator });
			}
		}
	}
}
