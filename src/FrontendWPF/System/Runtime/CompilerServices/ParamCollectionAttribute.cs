/*
 * Defines, inside this assembly, the internal parameter attribute that C# uses to mark params
 * collection parameters.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal sealed class ParamCollectionAttribute : Attribute { }
}
