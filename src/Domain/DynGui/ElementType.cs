namespace Domain.DynGui
{
    /// <summary>
    /// Kind of a group element, stored in the element_type column where a definition has one
    /// ("I" input, "T" type only).
    /// </summary>
    public enum ElementType
    {
        TypeOnly = 0,
        Input = 1,
    }
}
