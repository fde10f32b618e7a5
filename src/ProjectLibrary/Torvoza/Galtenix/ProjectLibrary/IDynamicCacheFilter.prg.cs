/*
 * A filter, tagged with a view type, that decides whether a dynamic data cache is included.
 */
using DynGui = Domain.DynGui;

namespace Torvoza.Galtenix.ProjectLibrary
{
	public interface IDynamicCacheFilter
	{
		string ViewType { get; }
		bool Include(DynGui.DynDataCache oWC);
	}
}
