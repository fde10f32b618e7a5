/*
 * Wraps a nullable double as a derived measure value. Implicit operators turn a double? into this
 * type and back without change.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcVaporPermeabilityMeasure : IfcDerivedMeasureValue, ISelectValueType, IValueStruct
    {
        System.Nullable<System.Double> value;

        public IfcVaporPermeabilityMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcVaporPermeabilityMeasure ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcVaporPermeabilityMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcVaporPermeabilityMeasure(netValue);
        }

        /// <summary>
        /// Formats through Convert.ToString on the boxed value. An unset value gives "", and a set
        /// value gives culture-formatted digits.
        /// </summary>
        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
