/*
 * Module-level attribute that records one integer version in a readonly field, with at most one
 * allowed per module.
 */
#nullable disable

using System;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module,
    AllowMultiple = false,
    Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int value)
        {
            Version = value;
        }
    }
}
