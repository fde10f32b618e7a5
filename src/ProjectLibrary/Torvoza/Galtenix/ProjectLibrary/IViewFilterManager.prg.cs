/*
 * Receives notices when view filters are set, changed, renamed or removed; the rename notice
 * carries the old and new view types.
 */
namespace Torvoza.Galtenix.ProjectLibrary
{
	public interface IViewFilterManager
	{
		void NotifyViewFilterRemoved(string cViewType);
		void NotifyViewFilterRenamed(string cOldViewType, string cNewViewType);
		void NotifyViewFilterSet();
		void NotifyViewFilterChanged(IDynamicCacheFilter oFilter);
	}
}
