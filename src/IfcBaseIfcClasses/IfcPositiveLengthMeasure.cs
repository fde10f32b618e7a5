/*
 * Wraps a nullable double that can fill hatch-line-distance, size and measure selects. It converts
 * implicitly to and from double?, and values are stored without a sign test.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcPositiveLengthMeasure : IfcHatchLineDistanceSelect, ISelectBoth, IfcMeasureValue, ISelectValueType, IfcSizeSelect, IValueStruct
    {
        System.Nullable<System.Double> value;

        public IfcPositiveLengthMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcPositiveLengthMeasure ifcValue)
        {
            return ifcValue.value;
        }

        /// <summary>
        /// The nullable is boxed, so HasValue false gives null. Callers testing GetRawValue() ==
        /// null can therefore detect an unset length.
        /// </summary>
        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcPositiveLengthMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcPositiveLengthMeasure(netValue);
        }

        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
