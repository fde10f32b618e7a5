/*
 * Wraps a nullable double as a measure value with implicit conversions to and from double?. No
 * sign or unit check is made.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcVolumeMeasure : IfcMeasureValue, ISelectValueType, IValueStruct
    {
        System.Nullable<System.Double> value;

        /// <summary>
        /// A null argument leaves the wrapper unset, the same state as default(IfcVolumeMeasure).
        /// </summary>
        public IfcVolumeMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcVolumeMeasure ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcVolumeMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcVolumeMeasure(netValue);
        }

        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
