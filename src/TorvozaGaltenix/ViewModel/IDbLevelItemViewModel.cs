/*
 * Exposes only a read-only integer Id.
 */
namespace Torvoza.Galtenix.ViewModel
{
    public interface IDbLevelItemViewModel
    {
        int Id { get; }
    }
}
