namespace System.Runtime.CompilerServices
{
    // https://learn.microsoft.com/en-gb/dotnet/api/system.runtime.compilerservices.isreadonlyattribute
    // Note: if we drop support for .NET Standard 2.0, this is no longer required

    [AttributeUsage(AttributeTargets.Method | 
                    AttributeTargets.Property | 
                    AttributeTargets.Field | 
                    AttributeTargets.ReturnValue, Inherited = false)]
    sealed class IsReadOnlyAttribute : Attribute
    {
    }

    // https://learn.microsoft.com/en-gb/dotnet/api/system.runtime.compilerservices.refsafetyrulesattribute
    // Note: if we drop support for .NET Standard 2.0, this type is no longer required

    [AttributeUsage(AttributeTargets.Module, Inherited = false, AllowMultiple = false)]
    sealed class RefSafetyRulesAttribute : Attribute
    {
        /// <summary>
        /// Holds the value passed to the constructor and is never changed afterwards.
        /// </summary>
        public readonly int Version;

        /// <summary>
        /// The constructor takes exactly one int, so any use of this attribute must supply that
        /// single version number.
        /// </summary>
        public RefSafetyRulesAttribute(int a) { Version = a; }
    }
}

namespace Microsoft.CodeAnalysis
{
    // https://learn.microsoft.com/en-gb/dotnet/api/microsoft.codeanalysis.embeddedattribute
    // Note: if we drop support for .NET Standard 2.0, this type is no longer required
    
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Delegate | AttributeTargets.Method, Inherited = false)]
    sealed class EmbeddedAttribute : Attribute
    {
    }
}
