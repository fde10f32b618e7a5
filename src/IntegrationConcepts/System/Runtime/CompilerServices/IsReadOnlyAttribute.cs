/*
 * Defines an internal IsReadOnlyAttribute in System.Runtime.CompilerServices that is visible only
 * within this assembly.
 */
namespace System.Runtime.CompilerServices
{
    internal sealed class IsReadOnlyAttribute : Attribute
    {
        public IsReadOnlyAttribute()
        {
        }
    }
}
