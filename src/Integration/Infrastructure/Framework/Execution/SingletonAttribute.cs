using System;

namespace Infrastructure.Framework.Execution
{
    /// <summary>
    /// Marks a class the container makes once: everyone who asks for it gets the same instance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class SingletonAttribute : Attribute
    {
    }
}
