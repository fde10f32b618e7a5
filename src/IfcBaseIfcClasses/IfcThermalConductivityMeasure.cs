/*
 * Wraps a nullable double as a derived measure value. The implicit operators make it
 * interchangeable with double? in assignments.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcThermalConductivityMeasure : IfcDerivedMeasureValue, ISelectValueType, IValueStruct
    {
        System.Nullable<System.Double> value;

        /// <summary>
        /// The argument is stored as given. A null argument produces an empty wrapper with the same
        /// content as default(IfcThermalConductivityMeasure).
        /// </summary>
        public IfcThermalConductivityMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcThermalConductivityMeasure ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcThermalConductivityMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcThermalConductivityMeasure(netValue);
        }

        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
