using System;
using System.Collections;
using System.Collections.Generic;
using Infrastructure.ORM;
using Infrastructure.Threads;

namespace Domain
{
	/// <summary>
	/// The loading side of an <see cref="IItemCache"/>: a cached type's items are read once through
	/// the type's reader, with the mapper's default filter, and kept as a list until the subclass
	/// drops them. Where and how long they are kept is the subclass's choice.
	/// </summary>
	public abstract class ItemCacheBase : IItemCache
	{
		private readonly IDbItemMapperFactory mapperFactory;
		private readonly IDbItemBuilderFactory builderFactory;

		protected ItemCacheBase(IDbItemMapperFactory mapperFactory, IDbItemBuilderFactory builderFactory)
		{
			this.mapperFactory = mapperFactory ?? throw new ArgumentNullException(nameof(mapperFactory));
			this.builderFactory = builderFactory ?? throw new ArgumentNullException(nameof(builderFactory));
		}

		/// <summary> The items of the type: from the cache when the type may be cached, else read now. </summary>
		public IEnumerable<T> Items<T>() where T : DbParametricItem, new()
		{
			if (!CanCacheType(typeof(T)))
			{
				return DoGetItems<T>();
			}

			return (IEnumerable<T>)GetOrAddLazy<T>().Value;
		}

		/// <summary> Reads the type's items into the cache now. </summary>
		public void Preload<T>() where T : DbParametricItem, new()
		{
			if (CanCacheType(typeof(T)))
			{
				_ = GetOrAddLazy<T>().Value;
			}
		}

		public abstract bool ClearCache<T>() where T : DbParametricItem, new();

		/// <summary> Drops the items of every type. </summary>
		public abstract void Clear();

		protected abstract bool CanCacheType(Type cacheItem);

		/// <summary> The entry of the type in the cache, made (not yet read) when missing. </summary>
		protected abstract SafeLazy<IEnumerable> GetOrAddLazy<T>() where T : DbParametricItem, new();

		/// <summary> Reads the items of the type from the database, as a list. </summary>
		protected virtual IEnumerable<T> DoGetItems<T>() where T : DbParametricItem, new()
		{
			// The mapper is looked up first, so a type without one fails here with the ORM's message.
			mapperFactory.Get<T>();
			return builderFactory.Get<T>().Get();
		}
	}
}
