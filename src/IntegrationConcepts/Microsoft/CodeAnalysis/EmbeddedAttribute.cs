/*
 * Declares Microsoft.CodeAnalysis.EmbeddedAttribute within this assembly as an internal sealed
 * attribute with no members, excluded from code coverage.
 */
namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// AttributeUsage covers every target except assemblies, modules, parameters, return values and
    /// generic parameters; AllowMultiple keeps its default of false.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.AttributeUsage(System.AttributeTargets.Class |
        System.AttributeTargets.Struct |
        System.AttributeTargets.Enum |
        System.AttributeTargets.Constructor |
        System.AttributeTargets.Method |
        System.AttributeTargets.Property |
        System.AttributeTargets.Field |
        System.AttributeTargets.Event |
        System.AttributeTargets.Interface |
        System.AttributeTargets.Delegate)]
    sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
