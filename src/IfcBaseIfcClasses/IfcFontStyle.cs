using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Font style kept as a plain string. Implicit conversions run both ways with string, and no
    /// check limits which text is accepted.
    /// </summary>
    public struct IfcFontStyle : IValueStruct
    {
		private string value;

		public IfcFontStyle(string value) { this.value = value; }

        public static implicit operator string(IfcFontStyle ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcFontStyle(string netValue) => new IfcFontStyle(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
