/*
 * Wraps a nullable int as a simple value, with implicit conversions both ways. new
 * IfcPositiveInteger(-3) keeps -3, with no check.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcPositiveInteger : IfcSimpleValue, ISelectValueType, IValueStruct
    {
        System.Nullable<System.Int32> value;

        public IfcPositiveInteger(System.Nullable<System.Int32> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Int32>(IfcPositiveInteger ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcPositiveInteger(System.Nullable<System.Int32> netValue)
        {
            return new IfcPositiveInteger(netValue);
        }

        /// <summary>
        /// An empty value boxes to null and prints as an empty string; 42 prints as "42".
        /// </summary>
        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
