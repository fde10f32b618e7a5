namespace Integration.Concepts.Components
{
    /// <summary>
    /// An item found for the id a query was given.
    /// </summary>
    public class RelatedItem<TItem, TTo> : IRelatedItem<TItem, TTo>
    {
        public TTo RelatedTo { get; set; }

        public TItem Item { get; set; }
    }
}
