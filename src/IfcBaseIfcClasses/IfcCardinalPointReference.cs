/*
 * Wraps a nullable int and implements only IValueStruct. Implicit operators convert it to and from
 * int?, and a default instance carries no value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcCardinalPointReference : IValueStruct
    {
		private Nullable<int> value;

		public IfcCardinalPointReference(Nullable<int> value) { this.value = value; }

        public static implicit operator int? (IfcCardinalPointReference ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcCardinalPointReference(Nullable<int> netValue) => new IfcCardinalPointReference(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
