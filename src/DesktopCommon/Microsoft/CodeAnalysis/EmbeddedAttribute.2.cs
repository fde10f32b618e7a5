// ReSharper disable once CheckNamespace
#pragma warning disable

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates that a type should be compiled into the consuming assembly, rather than being compiled into its own assembly.
    /// </summary>
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
    }
}

#pragma warning restore
