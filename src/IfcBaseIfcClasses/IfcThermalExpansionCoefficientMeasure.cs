/*
 * Wraps a nullable double as a derived measure value, converting implicitly to and from double?
 * without scaling or checks.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcThermalExpansionCoefficientMeasure : IfcDerivedMeasureValue, ISelectValueType, IValueStruct
    {
        System.Nullable<System.Double> value;

        public IfcThermalExpansionCoefficientMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcThermalExpansionCoefficientMeasure ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcThermalExpansionCoefficientMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcThermalExpansionCoefficientMeasure(netValue);
        }

        /// <summary>
        /// Small coefficients may print in exponent form, following double's default formatting in
        /// the current culture. For example, 0.000012 prints as "1.2E-05".
        /// </summary>
        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
