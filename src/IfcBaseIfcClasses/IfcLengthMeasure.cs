using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Length measure stored as a nullable double. It implements four selects besides IValueStruct,
    /// so one value can stand in each of those roles, and it converts implicitly both ways with
    /// double?.
    /// </summary>
    public struct IfcLengthMeasure : IfcBendingParameterSelect, IfcCurveMeasureSelect, IfcMeasureValue, IfcSizeSelect, IValueStruct
    {
		private Nullable<double> value;

		public IfcLengthMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcLengthMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcLengthMeasure(Nullable<double> netValue) => new IfcLengthMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
