/*
 * Wraps a nullable double as a derived measure value. The two implicit operators move the number
 * in and out without change.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcWarpingConstantMeasure : IfcDerivedMeasureValue, ISelectValueType, IValueStruct
    {
        System.Nullable<System.Double> value;

        public IfcWarpingConstantMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcWarpingConstantMeasure ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcWarpingConstantMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcWarpingConstantMeasure(netValue);
        }

        /// <summary>
        /// An unset value prints as an empty string; a set value uses double formatting in the
        /// current culture.
        /// </summary>
        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
