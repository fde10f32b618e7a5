/*
 * Defines a module-level attribute that stores the integer version given to its constructor.
 */
namespace System.Runtime.CompilerServices;

[global::System.AttributeUsage(global::System.AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
internal sealed class RefSafetyRulesAttribute : Attribute
{
    public readonly int Version;

    public RefSafetyRulesAttribute(int a)
    {
        Version = a;
    }
}
