namespace Integration.Concepts.Components
{
    using Model;
    
    /// <summary>
    /// Represents a common interface for native CAD engineering objects
    /// </summary>
    public interface INativeBase : IReadOnlyExternalItem
    {
        /// <summary>
        /// UniqueID of native object
        /// </summary>
        string UniqueId { get; }
    }
}
