using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Nullable int for a dimension count. Implicit conversions go to and from int?; any int is
    /// accepted, and a default instance holds no value.
    /// </summary>
    public struct IfcDimensionCount : IValueStruct
    {
		private Nullable<int> value;

		public IfcDimensionCount(Nullable<int> value) { this.value = value; }

        public static implicit operator int? (IfcDimensionCount ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcDimensionCount(Nullable<int> netValue) => new IfcDimensionCount(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
