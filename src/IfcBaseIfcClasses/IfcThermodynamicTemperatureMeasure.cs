/*
 * Wraps a nullable double as a measure value, kept as given with no unit conversion. Conversions
 * to and from double? are implicit.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcThermodynamicTemperatureMeasure : IfcMeasureValue, ISelectValueType, IValueStruct
    {
        System.Nullable<System.Double> value;

        public IfcThermodynamicTemperatureMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcThermodynamicTemperatureMeasure ifcValue)
        {
            return ifcValue.value;
        }

        /// <summary>
        /// Returns null when unset, otherwise a boxed double such as a boxed 293.15.
        /// </summary>
        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcThermodynamicTemperatureMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcThermodynamicTemperatureMeasure(netValue);
        }

        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
