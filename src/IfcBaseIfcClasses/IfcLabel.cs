using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Label kept as a plain string and usable as a simple value. Implicit conversions run both
    /// ways with string.
    /// </summary>
    public struct IfcLabel : IfcSimpleValue, IValueStruct
    {
		private string value;

		public IfcLabel(string value) { this.value = value; }

        public static implicit operator string(IfcLabel ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcLabel(string netValue) => new IfcLabel(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
