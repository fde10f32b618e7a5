using System;
using Domain;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common
{
	/// <summary> An item cache that tells which type's items were cleared. </summary>
	public interface INotifyingItemCache : IItemCache
	{
		WeakEvent<Type> ItemCacheCleared { get; }
	}
}
