/*
 * Carries a three-state logical as bool?, where null is the third state beside true and false.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcLogical : IfcSimpleValue
    {
        private bool? value;

        public IfcLogical(bool? value) => this.value = value;

        public static implicit operator bool? (IfcLogical ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcLogical(bool? netValue) => new IfcLogical(netValue);

        /// <summary>
        /// True prints as "True"; null formats as empty text.
        /// </summary>
        public override string ToString() => Convert.ToString(value);
    }
}
