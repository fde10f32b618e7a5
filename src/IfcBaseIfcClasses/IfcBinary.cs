/*
 * Wraps a nullable uint as a simple value, with implicit conversions to and from uint?.
 * GetRawValue returns the stored number boxed.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcBinary : IfcSimpleValue, IValueStruct
    {
		private Nullable<uint> value;

		public IfcBinary(Nullable<uint> value) { this.value = value; }

        public static implicit operator uint? (IfcBinary ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcBinary(Nullable<uint> netValue) => new IfcBinary(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
