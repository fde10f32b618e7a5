/*
 * Defines an internal, sealed, parameterless marker attribute that is visible only inside this
 * assembly.
 */
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
        public EmbeddedAttribute()
        {
        }
    }
}
