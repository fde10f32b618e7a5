using System;

namespace Ifc.Base
{
    /// <summary>
    /// Names the IFC entity a class stands for and the table that holds its instances.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ClassInfoAttribute : Attribute
    {
        public ClassInfoAttribute(string name, string tableName)
        {
            this.Name = name;
            this.TableName = tableName;
        }

        public string Name { get; }

        public string TableName { get; }
    }
}
