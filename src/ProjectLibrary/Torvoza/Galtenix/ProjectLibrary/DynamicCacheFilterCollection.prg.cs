/*
 * Combines several cache filters into one that includes a cache only when every added filter
 * includes it.
 */
using System.Collections.Generic;
using XSharp;
using Domain.DynGui;

namespace Torvoza.Galtenix.ProjectLibrary
{
	public class DynamicCacheFilterCollection : IDynamicCacheFilter
	{
		public virtual string ViewType
		{
			get { return string.Empty; }
		}
		private List<IDynamicCacheFilter> oFilters;

		public DynamicCacheFilterCollection()
		{
			oFilters = new List<IDynamicCacheFilter>();
		}

		public virtual void AddFilter(IDynamicCacheFilter oFilter)
		{
			// Null filters are ignored.
			if (oFilter == null)
			{
				return;
			}

			oFilters.Add(oFilter);
		}

		public virtual bool Include(DynDataCache oC)
		{
			// With no filters, every cache is included; otherwise the first rejecting filter ends
			// the check.
			if (oFilters.Count == 0)
			{
				return true;
			}

			foreach (IDynamicCacheFilter oFilter in oFilters)
			{
				if (!oFilter.Include(oC))
				{
					return false;
				}
			}

			return true;
		}
	}
}
