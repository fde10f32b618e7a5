using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Integer count rate measure stored as a nullable int, not a double. Implicit conversions go
    /// to and from int?, and GetRawValue returns it boxed.
    /// </summary>
    public struct IfcIntegerCountRateMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<int> value;

		public IfcIntegerCountRateMeasure(Nullable<int> value) { this.value = value; }

        public static implicit operator int? (IfcIntegerCountRateMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcIntegerCountRateMeasure(Nullable<int> netValue) => new IfcIntegerCountRateMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
