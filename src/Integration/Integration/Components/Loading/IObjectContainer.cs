/*
 * Minimal contract for cached objects: each one exposes a string UniqueId.
 */
namespace Integration.Concepts.Components.Loading
{
    public interface IObjectContainer
    {
        string UniqueId { get; }
    }
}
