using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Electric current measure held as a nullable double, usable as an IfcMeasureValue. It
    /// converts implicitly to and from double?.
    /// </summary>
    public struct IfcElectricCurrentMeasure : IfcMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcElectricCurrentMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcElectricCurrentMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcElectricCurrentMeasure(Nullable<double> netValue) => new IfcElectricCurrentMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
