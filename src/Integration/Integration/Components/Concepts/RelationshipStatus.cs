/*
 * Relationship states; Unknown is zero and is therefore the default value of an unset field.
 */
namespace Integration.Concepts.Components.Concepts
{
    public enum RelationshipStatus
    {
        Unknown,
        Error,
        ModelledOnly,
        PlannedOnly,
        Linked,
        LinkedWithMismatch
    }
}
