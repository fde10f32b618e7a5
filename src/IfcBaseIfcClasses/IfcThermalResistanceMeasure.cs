/*
 * Wraps a nullable double as a derived measure value. Both implicit operators simply copy the
 * number in or out.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcThermalResistanceMeasure : IfcDerivedMeasureValue, ISelectValueType, IValueStruct
    {
        System.Nullable<System.Double> value;

        public IfcThermalResistanceMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcThermalResistanceMeasure ifcValue)
        {
            return ifcValue.value;
        }

        /// <summary>
        /// Boxes the nullable, so an unset value returns null rather than being mistaken for 0.0. A
        /// set value comes back as a boxed double.
        /// </summary>
        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcThermalResistanceMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcThermalResistanceMeasure(netValue);
        }

        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
