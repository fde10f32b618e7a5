/*
 * Contract for a detail view model that tracks unsaved changes, saves them and raises a close
 * event.
 */
namespace Torvoza.Galtenix.Settings.ViewModel
{
    public interface IDetail
    {
        event System.Action Close;
        bool IsDirty { get; }
        void SaveChanges();
    }
}
