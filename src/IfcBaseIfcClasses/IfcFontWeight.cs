using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Font weight kept as a string rather than a number. Implicit conversions run both ways with
    /// string, and the text is not checked.
    /// </summary>
    public struct IfcFontWeight : IValueStruct
    {
		private string value;

		public IfcFontWeight(string value) { this.value = value; }

        public static implicit operator string(IfcFontWeight ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcFontWeight(string netValue) => new IfcFontWeight(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
