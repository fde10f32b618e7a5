/*
 * Request outcomes; Unknown is explicitly zero, so an unset field reads as Unknown, and the
 * remaining members count up from 1.
 */
namespace Integration.Concepts.Components.Concepts
{
    public enum RequestStatus
    {
        Unknown = 0,
        Missing,
        Existing,
        NotFound,
        AlreadyLoaded,
        New,
        None,
        NotAvailable,
        Null,
        Unloaded,
        Unrecognized
    }
}
