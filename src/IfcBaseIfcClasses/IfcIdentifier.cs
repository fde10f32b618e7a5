using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Identifier held as a string and usable as a simple value. It converts implicitly to and from
    /// string without checking the text.
    /// </summary>
    public struct IfcIdentifier : IfcSimpleValue, IValueStruct
    {
		private string value;

		public IfcIdentifier(string value) { this.value = value; }

        public static implicit operator string(IfcIdentifier ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcIdentifier(string netValue) => new IfcIdentifier(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
