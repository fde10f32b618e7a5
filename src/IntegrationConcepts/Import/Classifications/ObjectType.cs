namespace Integration.Concepts.Import.Classifications
{
    /// <summary>
    /// What a classification number names: a system ("+AB=432.001"), a component of a system
    /// ("+AB=432.001-KA01"), or nothing recognised.
    /// </summary>
    public enum ObjectType
    {
        Unknown,
        System,
        Component
    }
}
