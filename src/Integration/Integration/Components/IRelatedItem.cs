/*
 * Covariant pair of an item and the value it relates to.
 */
namespace Integration.Concepts.Components
{
    public interface IRelatedItem<out TItem, out TTo>
    {
        TTo RelatedTo { get; }
        TItem Item { get; }
    }
}
