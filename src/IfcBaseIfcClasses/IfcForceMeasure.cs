using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Force measure held as a nullable double. Implicit conversions go to and from double?, and
    /// GetRawValue returns the stored value boxed.
    /// </summary>
    public struct IfcForceMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcForceMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcForceMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcForceMeasure(Nullable<double> netValue) => new IfcForceMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
