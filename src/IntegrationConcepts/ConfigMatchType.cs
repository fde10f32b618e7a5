namespace Integration.Concepts
{
    /// <summary>
    /// How well a configuration's applicable-to limitation fits an item's category path. The
    /// other names are the ones callers of other versions use for the same fits.
    /// </summary>
    public enum ConfigMatchType
    {
        /// <summary>
        /// No identifier of the limitation fits the item.
        /// </summary>
        None = 0,

        /// <summary>
        /// An identifier names the item's category, or a leading part of its path.
        /// </summary>
        CategoryOnlyMatch = 1,

        /// <summary>
        /// An identifier names the item's whole category path.
        /// </summary>
        ObjectPath = 2,

        NoMatch = None,
        Match = CategoryOnlyMatch,
        MatchesParent = CategoryOnlyMatch,
        Exact = ObjectPath,
        Equal = ObjectPath,
    }
}
