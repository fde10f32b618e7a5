using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Domain;
using Frontend.Infrastructure.Notification;
using Desktop.Common;
using Infrastructure;
using Infrastructure.ORM;

namespace Frontend.Infrastructure
{
	/// <summary>
	/// List of mediators identified by a key.
	/// Hence there is one mediator per unique key.
	/// Useful to identify a mediator by other means, e.g. which equipment it belongs to.
	/// </summary>
	public sealed class MediatorList
	{
		public const string RoomDialogMediatorName = "RoomDialog";
		public const string ArticleDialogMediatorName = "ArticleDialog";
		public const string RdsTemplateMediatorName = "RDSTemplate";
		public const string EquipmentTemplateMediatorName = "EquimpentTemplate";

		public static MediatorList Instance { get; } = new();

		private readonly ConcurrentDictionary<object, Mediator> map = new();
		private static readonly ConcurrentDictionary<Type, object> CacheClearLambdas = new();

		private MediatorList()
		{
			MediatorCreated = new WeakEvent<Mediator>();
			MediatorRemoved = new WeakEvent<Mediator>();
		}

		public WeakEvent<Mediator> MediatorCreated { get; set; }
		public WeakEvent<Mediator> MediatorRemoved { get; set; }

		public static void SubscribeToChanges<T>(IItemCache cache, Mediator mediator) where T : DbParametricItem, new()
		{
			Action<IReadOnlyCollection<T>> action = (t) =>
			{
				CachingRules.EvaluateCachingRulesForType<T>(cache);
			};

			// Holds one handler per item type; a later subscription for the same type replaces the
			// stored one, but earlier ones stay attached to their mediators.
			CacheClearLambdas[typeof(T)] = action;
			mediator.For<T>().Add.After += action;
			mediator.For<T>().Delete.After += action;
			mediator.For<T>().Edit.After += action;
		}

		public static void UnsubscribeFromChanges<T>(IItemCache cache, Mediator mediator) where T : DbParametricItem, new()
		{
			// Handlers are removed by the cache they belong to, not by the stored action.
			mediator.For<T>().Add.RemoveHandlersFor(cache);
			mediator.For<T>().Delete.RemoveHandlersFor(cache);
			mediator.For<T>().Edit.RemoveHandlersFor(cache);
		}

		public IEnumerable<Mediator> GetMediators()
		{
			// Returns a copy so callers can iterate while mediators are added or removed.
			return map.Values.ToList();
		}

		public Mediator GetOrAdd(object key)
		{
			// ConcurrentDictionary may run this factory more than once when threads race on one
			// key, so MediatorCreated can fire for a mediator that is then discarded.
			return map.GetOrAdd(key, _ => CreateMediatorForKey(key));
		}

		public void RemoveHandlersFromAllMediatorsFor<T>(IItemCache cache) where T : DbParametricItem, new()
		{
			RemoveHandlersFromAllMediatorsFor(cache, typeof(T));
		}

		public void RemoveHandlersFromAllMediatorsFor(IItemCache cache, Type type)
		{
			CacheClearLambdas.TryRemove(type, out _);

			foreach (Mediator mediator in map.Values)
			{
				mediator.For(type).RemoveHandlersFor(cache);
			}
		}

		public void AddSubscriptionsToAllMediatorsFor<T>(IItemCache cache) where T : DbParametricItem, new()
		{
			// Reaches only mediators that already exist; ones created later get no subscription
			// here.
			foreach (Mediator mediator in map.Values)
			{
				SubscribeToChanges<T>(cache, mediator);
			}
		}

		public void Remove(string key)
		{
			// Removal needs a string key equal to the one used in GetOrAdd; only an actual removal
			// fires MediatorRemoved.
			if (map.TryRemove(key, out Mediator mediator))
			{
				MediatorRemoved.Fire(mediator);
			}
		}

		public async Task ClearMediatorsAsync(CancellationToken cancellationToken = default)
		{
			// Mediators are cleared one after another, each awaited before the next.
			foreach (Mediator m in GetMediators())
			{
				await m.ClearAsync(cancellationToken);
			}
		}

		private Mediator CreateMediatorForKey(object key)
		{
			// The key is used in the name, e.g. "Mediator for RoomDialog".
			Mediator result = new(string.Format("Mediator for {0}", key));
			MediatorCreated.Fire(result);
			return result;
		}
	}
}
