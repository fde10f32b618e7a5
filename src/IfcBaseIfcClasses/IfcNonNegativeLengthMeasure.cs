/*
 * Wraps a nullable double as a measure value, with implicit conversions both ways. The constructor
 * stores the value as given, so -1.0 is kept without any check.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcNonNegativeLengthMeasure : IfcMeasureValue, ISelectValueType, IValueStruct
    {
        System.Nullable<System.Double> value;

        public IfcNonNegativeLengthMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcNonNegativeLengthMeasure ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcNonNegativeLengthMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcNonNegativeLengthMeasure(netValue);
        }

        /// <summary>
        /// Boxing an empty nullable gives null, which Convert.ToString turns into "". A value of
        /// 2.5 uses the current culture, giving "2,5" under German settings.
        /// </summary>
        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
