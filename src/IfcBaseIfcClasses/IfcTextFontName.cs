/*
 * Wraps a string as an IValueStruct with implicit conversions both ways. The text is neither
 * trimmed nor validated.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcTextFontName : IValueStruct
    {
        string value;

        public IfcTextFontName(string value)
        {
            this.value = value;
        }

        public static implicit operator string(IfcTextFontName ifcValue)
        {
            return ifcValue.value;
        }

        public object GetRawValue()
        {
            return value;
        }

        public static implicit operator IfcTextFontName(string netValue)
        {
            return new IfcTextFontName(netValue);
        }

        /// <summary>
        /// Convert.ToString on a string returns it as is, so an unset name stays null here.
        /// </summary>
        public override string ToString()
        {
            return Convert.ToString(value);
        }
    }


}
