/*
 * Modelled system with a typed id, a status and a description; IsPrimary is its only settable
 * member.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components
{
    public interface IModelledSystem : IIdentifiable
    {
        ModelledSystemId Id { get; }
        bool IsPrimary { get; set; }
        RequestStatus Status { get; }
        string Description { get; }
    }
}
