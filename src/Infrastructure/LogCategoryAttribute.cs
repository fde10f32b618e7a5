using System;

namespace Infrastructure
{
    /// <summary>
    /// Names the log category that a class writes its entries under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = true, AllowMultiple = false)]
    public sealed class LogCategoryAttribute : Attribute
    {
        public LogCategoryAttribute(string category)
        {
            Category = category;
        }

        public string Category { get; }
    }
}
