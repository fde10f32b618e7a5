using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Holds a font variant as a plain string. It converts implicitly to and from string without
    /// validating the text.
    /// </summary>
    public struct IfcFontVariant : IValueStruct
    {
		private string value;

		public IfcFontVariant(string value) { this.value = value; }

        public static implicit operator string(IfcFontVariant ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcFontVariant(string netValue) => new IfcFontVariant(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
