using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Wraps an optional int and stores whole numbers only.
    /// </summary>
    public struct IfcNumericMeasure : IfcMeasureValue
    {
        private int? value;

        public IfcNumericMeasure(int? value) => this.value = value;

        /// <summary>
        /// Null stays null. Rounds half to even when converting a double, so 2.5 becomes 2 and 3.5
        /// becomes 4. Values outside the int range throw OverflowException.
        /// </summary>
        public IfcNumericMeasure(double? value) => this.value = value.HasValue ? Convert.ToInt32(value.Value) : (int?)null;

        public static implicit operator int? (IfcNumericMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcNumericMeasure(int? netValue) => new IfcNumericMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
