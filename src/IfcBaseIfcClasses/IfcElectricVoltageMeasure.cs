using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Wraps an electric voltage measure around a nullable double. Implicit operators convert both
    /// ways with double?, and GetRawValue returns it boxed.
    /// </summary>
    public struct IfcElectricVoltageMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcElectricVoltageMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcElectricVoltageMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcElectricVoltageMeasure(Nullable<double> netValue) => new IfcElectricVoltageMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
