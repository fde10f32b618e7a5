using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Heating value measure stored as a nullable double. Implicit operators convert it to and from
    /// double?, and a default instance holds no value.
    /// </summary>
    public struct IfcHeatingValueMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcHeatingValueMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcHeatingValueMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcHeatingValueMeasure(Nullable<double> netValue) => new IfcHeatingValueMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
