/*
 * Wraps a nullable bool as an IValueStruct with implicit conversions to and from bool?. This gives
 * three states: true, false and unset.
 */
namespace Ifc.Base.IfcClasses
{
    public struct IfcStrippedOptional : IValueStruct
    {
        System.Nullable<System.Boolean> value;

        public IfcStrippedOptional(System.Nullable<System.Boolean> value)
        {
            this.value = value;
        }

        public static implicit operator System.Nullable<System.Boolean>(IfcStrippedOptional ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcStrippedOptional(System.Nullable<System.Boolean> netValue)
        {
            return new IfcStrippedOptional(netValue);
        }

        /// <summary>
        /// true prints as "True", false as "False", and an unset value as an empty string.
        /// </summary>
        public override string ToString()
        {
            return System.Convert.ToString(value);
        }
    }


}
