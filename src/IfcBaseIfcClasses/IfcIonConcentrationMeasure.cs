using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Nullable double for an ion concentration measure. It converts implicitly both ways with
    /// double?, and a default instance carries no value.
    /// </summary>
    public struct IfcIonConcentrationMeasure : IfcDerivedMeasureValue, IValueStruct
    {
		private Nullable<double> value;

		public IfcIonConcentrationMeasure(Nullable<double> value) { this.value = value; }

        public static implicit operator double? (IfcIonConcentrationMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcIonConcentrationMeasure(Nullable<double> netValue) => new IfcIonConcentrationMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
