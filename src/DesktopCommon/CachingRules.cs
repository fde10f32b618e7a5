using Domain;
using Infrastructure.ORM;
using Frontend.Infrastructure;
using static Frontend.Infrastructure.Notification.Messenger;
using Desktop.Common.Events;

namespace Desktop.Common
{
	/// <summary>
	/// Clears cached items of one parametric type, first dropping dependent caches that are built
	/// from that type.
	/// </summary>
	public static class CachingRules
	{
		/// <summary> Evaluate what should happen with the given cache. </summary>
		/// <typeparam name="T"> Type of parametric item.</typeparam>
		/// <param name="cache"> Item cache. </param>
		public static void EvaluateCachingRulesForType<T>(IItemCache cache) where T : DbParametricItem, new()
		{
			// A RoomGroupType change also invalidates the room property mapper, so subscribers are
			// told before the type's own items are removed.
			if (typeof(T) == typeof(RoomGroupType))
			{
				// Clear the room property mapper.
				GlobalMessenger.Publish(CacheClearEvent.GetEvent(CacheClearEventTypes.PropertyMapper));
			}

			// Clear cache.
			cache.ClearCache<T>();
		}
	}
}
