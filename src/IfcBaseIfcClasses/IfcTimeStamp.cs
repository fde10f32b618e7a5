/*
 * Wraps a nullable int as a simple value, with implicit conversions to and from int?. The number
 * is kept exactly as given.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcTimeStamp : IfcSimpleValue, ISelectValueType, IValueStruct
    {
        System.Nullable<System.Int32> value;

        public IfcTimeStamp(System.Nullable<System.Int32> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Int32>(IfcTimeStamp ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcTimeStamp(System.Nullable<System.Int32> netValue)
        {
            return new IfcTimeStamp(netValue);
        }

        /// <summary>
        /// An unset stamp prints as an empty string; a set one prints as its plain digits, so 1000
        /// becomes "1000".
        /// </summary>
        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
