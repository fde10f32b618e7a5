namespace Infrastructure.Units
{
    /// <summary>
    /// The unit an attribute's value is given in.
    /// </summary>
    public enum UnitTypes
    {
        None,
    }
}
