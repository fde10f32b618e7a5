/*
 * Wraps a nullable double as a derived measure value. The wrapper adds no units or checks, only
 * implicit conversion to and from double?.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcTemperatureGradientMeasure : IfcDerivedMeasureValue, ISelectValueType, IValueStruct
    {
        System.Nullable<System.Double> value;

        public IfcTemperatureGradientMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcTemperatureGradientMeasure ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcTemperatureGradientMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcTemperatureGradientMeasure(netValue);
        }

        /// <summary>
        /// An unset value gives "". A set value such as -0.75 prints with the current culture's
        /// decimal separator, for example "-0.75".
        /// </summary>
        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
