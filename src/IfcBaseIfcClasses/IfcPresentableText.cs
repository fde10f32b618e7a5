/*
 * Wraps a string as presentable text with implicit conversions to and from string.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcPresentableText : IValueStruct
    {
        private string value;

        public IfcPresentableText(string value) => this.value = value;

        public static implicit operator string(IfcPresentableText ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcPresentableText(string netValue) => new IfcPresentableText(netValue);

        /// <summary>
        /// Picks the string overload of Convert.ToString, which returns the string itself, so a
        /// null value yields null rather than empty text.
        /// </summary>
        public override string ToString() => Convert.ToString(value);
    }
}
