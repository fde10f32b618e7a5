/*
 * Wraps a nullable double usable as a colour-or-factor, size or measure select. No range check is
 * made, so 1.5 is stored as is.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcNormalisedRatioMeasure : IfcColourOrFactor, ISelectBoth, IfcMeasureValue, ISelectValueType, IfcSizeSelect, IValueStruct
    {
        System.Nullable<System.Double> value;

        public IfcNormalisedRatioMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcNormalisedRatioMeasure ifcValue)
        {
            return ifcValue.value;
        }

        /// <summary>
        /// Boxing yields null for an empty value and a boxed double otherwise, never a boxed
        /// Nullable.
        /// </summary>
        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcNormalisedRatioMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcNormalisedRatioMeasure(netValue);
        }

        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
