using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Nullable int count. Null passes through the int conversions unchanged.
    /// </summary>
    public struct IfcCountMeasure : IfcMeasureValue, IValueStruct
    {
		private Nullable<int> value;

		public IfcCountMeasure(Nullable<int> value) { this.value = value; }

        public static implicit operator int? (IfcCountMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcCountMeasure(Nullable<int> netValue) => new IfcCountMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
        /// <summary>
        /// A null double stays null. Convert.ToInt32 rounds halves to even, so 2.5 becomes 2 and 3.5
        /// becomes 4. Values outside the int range throw OverflowException.
        /// </summary>
        public IfcCountMeasure(Nullable<double> value) : this(value.HasValue ? Convert.ToInt32(value.Value) : (Nullable<int>)null) { }
    }
}
