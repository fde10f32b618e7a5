/*
 * Defines, inside this assembly, the internal parameter attribute that C# uses to mark ref
 * readonly parameters, and hides it from editor completion.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal sealed class RequiresLocationAttribute : Attribute { }
}
