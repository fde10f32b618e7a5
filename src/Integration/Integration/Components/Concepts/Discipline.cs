/*
 * Discipline categories; numbering starts at 1, so the default value zero has no name.
 */
namespace Integration.Concepts.Components.Concepts
{
    public enum Discipline
    {
        Mechanical = 1,
        Piping,
        Electrical,
        Unknown,
        MechanicalType,
        PipingType
    }
}
