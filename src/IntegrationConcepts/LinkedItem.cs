namespace Integration.Concepts
{
    /// <summary>
    /// Makes the pair of one external item and the database item it belongs to.
    /// </summary>
    public static class LinkedItem
    {
        public static ILinkedItem<TExternalItem, TDbItem> Create<TExternalItem, TDbItem>(TExternalItem externalItem, TDbItem galtenixItem)
        {
            return new LinkedItemBase<TExternalItem, TDbItem>
            {
                ExternalElement = externalItem,
                GaltenixItem = galtenixItem
            };
        }
    }
}
