/*
 * Wraps a nullable double as a derived measure value, with implicit conversions in both
 * directions.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcTorqueMeasure : IfcDerivedMeasureValue, ISelectValueType, IValueStruct
    {
        System.Nullable<System.Double> value;

        public IfcTorqueMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcTorqueMeasure ifcValue)
        {
            return ifcValue.value;
        }

        /// <summary>
        /// Returns a boxed double or null, so code holding only an IValueStruct can still read the
        /// number.
        /// </summary>
        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcTorqueMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcTorqueMeasure(netValue);
        }

        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
