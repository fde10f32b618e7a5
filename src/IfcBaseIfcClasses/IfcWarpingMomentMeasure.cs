/*
 * Wraps a nullable double as a derived measure value that also fills the warping-stiffness select.
 * One number can therefore go wherever either type is expected.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcWarpingMomentMeasure : IfcDerivedMeasureValue, ISelectValueType, IfcWarpingStiffnessSelect, IValueStruct
    {
        System.Nullable<System.Double> value;

        public IfcWarpingMomentMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcWarpingMomentMeasure ifcValue)
        {
            return ifcValue.value;
        }

        /// <summary>
        /// Returns null when unset, otherwise the boxed double, never a boxed
        /// Nullable&lt;double&gt;.
        /// </summary>
        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcWarpingMomentMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcWarpingMomentMeasure(netValue);
        }

        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
