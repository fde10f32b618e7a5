/*
 * Two checks on an item: whether it is unknown and whether it is empty.
 */
namespace Integration.Concepts.Components
{
    public interface IIdentifiable
    {
        bool IsUnknown();
        bool IsEmpty();
    }
}
