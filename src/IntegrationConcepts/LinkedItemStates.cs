namespace Integration.Concepts
{
    /// <summary>
    /// How a database item and external items were found to belong together.
    /// </summary>
    public enum LinkedItemStates
    {
        Linked,
        LinkedOneToMany,
        Matched,
        MatchedOneToMany,
        MatchedToBeCreated,
        OnlyGaltenix,
        OnlyExternal,
        DuplicateExternal,
        DuplicateGaltenix,
        NotLinkedGaltenix,
        NotLinkedExternal,
        InvalidKeyGaltenix,
        InvalidKeyExternal,
        ExternalKeyParamNotDefined
    }
}
