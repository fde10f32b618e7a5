/*
 * Modelled instance exposed through a typed id, a request status and a description, with the
 * unknown and empty checks.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components
{
    public interface IModelledInstance : IIdentifiable
    {
        ModelledInstanceId Id { get; }
        RequestStatus Status { get; }
        string Description { get; }
    }
}
