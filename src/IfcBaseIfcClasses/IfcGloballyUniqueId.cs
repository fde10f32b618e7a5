using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Keeps a globally unique id as a string. It converts implicitly to and from string; neither
    /// length nor format is checked.
    /// </summary>
    public struct IfcGloballyUniqueId : IValueStruct
    {
		private string value;

		public IfcGloballyUniqueId(string value) { this.value = value; }

        public static implicit operator string(IfcGloballyUniqueId ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcGloballyUniqueId(string netValue) => new IfcGloballyUniqueId(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
