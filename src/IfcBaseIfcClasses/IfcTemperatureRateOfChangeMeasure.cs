/*
 * Wraps a nullable double as a derived measure value with implicit conversions both ways. A
 * double? can therefore be assigned directly wherever this type is expected.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcTemperatureRateOfChangeMeasure : IfcDerivedMeasureValue, ISelectValueType, IValueStruct
    {
        System.Nullable<System.Double> value;

        public IfcTemperatureRateOfChangeMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcTemperatureRateOfChangeMeasure ifcValue)
        {
            return ifcValue.value;
        }

        /// <summary>
        /// Returns the boxed number, or null when unset. This lets the value be read through
        /// IValueStruct without knowing the concrete type.
        /// </summary>
        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcTemperatureRateOfChangeMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcTemperatureRateOfChangeMeasure(netValue);
        }

        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
