/*
 * Nullable bool that implements seven interfaces besides IValueStruct, so one value can stand
 * wherever any of them is expected. It converts implicitly to and from bool?, and GetRawValue
 * returns it boxed.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcBoolean : IfcModulusOfRotationalSubgradeReactionSelect, IfcModulusOfSubgradeReactionSelect, IfcModulusOfTranslationalSubgradeReactionSelect, IfcRotationalStiffnessSelect, IfcSimpleValue, IfcTranslationalStiffnessSelect, IfcWarpingStiffnessSelect, IValueStruct
    {
		private Nullable<bool> value;

		public IfcBoolean(Nullable<bool> value) { this.value = value; }

        public static implicit operator bool? (IfcBoolean ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcBoolean(Nullable<bool> netValue) => new IfcBoolean(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
