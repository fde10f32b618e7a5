/*
 * Wraps a nullable double as a measure value with implicit conversions in both directions. The
 * constructor keeps any number given, including zero.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcPositivePlaneAngleMeasure : IfcMeasureValue, ISelectValueType, IValueStruct
    {
        System.Nullable<System.Double> value;

        public IfcPositivePlaneAngleMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcPositivePlaneAngleMeasure ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcPositivePlaneAngleMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcPositivePlaneAngleMeasure(netValue);
        }

        /// <summary>
        /// Formatting follows the current culture, so 0.5 may print as "0.5" or "0,5". An empty
        /// value prints as "".
        /// </summary>
        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
