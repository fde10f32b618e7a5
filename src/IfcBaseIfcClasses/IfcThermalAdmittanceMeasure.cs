/*
 * Wraps a nullable double as a derived measure value with implicit conversions to and from
 * double?. The number is stored unchanged.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcThermalAdmittanceMeasure : IfcDerivedMeasureValue, ISelectValueType, IValueStruct
    {
        System.Nullable<System.Double> value;

        public IfcThermalAdmittanceMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcThermalAdmittanceMeasure ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcThermalAdmittanceMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcThermalAdmittanceMeasure(netValue);
        }

        /// <summary>
        /// Uses Convert.ToString on the boxed value. An unset value gives "", and 3.2 becomes "3.2"
        /// or "3,2" depending on the current culture.
        /// </summary>
        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
