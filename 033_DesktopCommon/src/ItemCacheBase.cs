using System;
using System.Collections;
using System.Collections.Generic;
using Domain;
using Infrastructure.ORM;
using Infrastructure.Threads;

namespace Desktop.Common
{
	/// <summary>
	/// An item cache: the items of a type are loaded from the database through the item builder on
	/// first use and kept until the type's cache is cleared. Subclasses keep the loaded collections.
	/// </summary>
	public abstract class ItemCacheBase : IItemCache
	{
		protected ItemCacheBase(IDbItemMapperFactory mapperFactory, IDbItemBuilderFactory builderFactory)
		{
			MapperFactory = mapperFactory;
			BuilderFactory = builderFactory;
		}

		protected IDbItemMapperFactory MapperFactory { get; }

		protected IDbItemBuilderFactory BuilderFactory { get; }

		/// <summary> The cached items of the type; a type the cache does not take is read anew on every call. </summary>
		public IEnumerable<T> Items<T>() where T : DbParametricItem, new()
		{
			if (!CanCacheType(typeof(T)))
			{
				return DoGetItems<T>();
			}

			return (IEnumerable<T>)GetOrAddLazy<T>().Value;
		}

		public void Preload<T>() where T : DbParametricItem, new()
		{
			if (CanCacheType(typeof(T)))
			{
				_ = GetOrAddLazy<T>().Value;
			}
		}

		public abstract bool ClearCache<T>() where T : DbParametricItem, new();

		public abstract void Clear();

		protected abstract bool CanCacheType(Type cacheItem);

		/// <summary> Reads all items of the type from the database, as a list. </summary>
		protected virtual IEnumerable<T> DoGetItems<T>() where T : DbParametricItem, new()
		{
			return BuilderFactory.Get<T>().Get();
		}

		protected abstract SafeLazy<IEnumerable> GetOrAddLazy<T>() where T : DbParametricItem, new();
	}
}
