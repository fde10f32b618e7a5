using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Wraps a nullable int as a simple value, with implicit conversions to and from int?. A
    /// default instance holds no value.
    /// </summary>
    public struct IfcInteger : IfcSimpleValue, IValueStruct
    {
		private Nullable<int> value;

		public IfcInteger(Nullable<int> value) { this.value = value; }

        public static implicit operator int? (IfcInteger ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcInteger(Nullable<int> netValue) => new IfcInteger(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
