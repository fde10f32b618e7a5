/*
 * Read-only external item that also exposes a string unique id.
 */
using Integration.Concepts.Model;

namespace Integration.Concepts.Components
{
    public interface INativeBase : IReadOnlyExternalItem
    {
        string UniqueId { get; }
    }
}
