using System.Collections.Generic;
using Infrastructure.ORM;

namespace Domain
{
	/// <summary>
	/// Cache of the parametric items of a type, loaded from the database on first use and held
	/// until the type's cache is cleared.
	/// </summary>
	public interface IItemCache
	{
		/// <summary> The items of the type; loads them when they are not cached yet. </summary>
		IEnumerable<T> Items<T>() where T : DbParametricItem, new();

		/// <summary> Loads the items of the type into the cache ahead of their first use. </summary>
		void Preload<T>() where T : DbParametricItem, new();

		/// <summary> Drops the cached items of the type; false when the type was not cached. </summary>
		bool ClearCache<T>() where T : DbParametricItem, new();
	}
}
