/*
 * Wraps a nullable double usable as a measure or size select, with implicit conversions to and
 * from double?.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcPositiveRatioMeasure : IfcMeasureValue, ISelectValueType, IfcSizeSelect, IValueStruct
    {
        System.Nullable<System.Double> value;

        /// <summary>
        /// No validation is done: new IfcPositiveRatioMeasure(-0.2) holds -0.2. A null argument
        /// leaves the wrapper empty, like default(IfcPositiveRatioMeasure).
        /// </summary>
        public IfcPositiveRatioMeasure(System.Nullable<System.Double> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Double>(IfcPositiveRatioMeasure ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcPositiveRatioMeasure(System.Nullable<System.Double> netValue)
        {
            return new IfcPositiveRatioMeasure(netValue);
        }

        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
