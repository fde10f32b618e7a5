/*
 * Wraps a nullable double as a derived measure value, converting implicitly to and from double?
 * and keeping the number unchanged.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcVolumetricFlowRateMeasure : IfcDerivedMeasureValue, ISelectValueType, IValueStruct
    {
        System.Nullable<System.Double> value;

        public IfcVolumetricFlowRateMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcVolumetricFlowRateMeasure ifcValue)
        {
            return ifcValue.value;
        }

        /// <summary>
        /// Boxes the nullable: an unset value gives null, and a value such as 0.02 comes back as a
        /// boxed double.
        /// </summary>
        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcVolumetricFlowRateMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcVolumetricFlowRateMeasure(netValue);
        }

        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
