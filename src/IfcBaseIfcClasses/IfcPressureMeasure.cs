/*
 * Holds a pressure as a nullable double; assigning a double or null converts straight into this
 * struct.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcPressureMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcPressureMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcPressureMeasure ifcValue) => ifcValue.value;

        /// <summary>
        /// Boxes the stored double or returns null.
        /// </summary>
        public object GetRawValue() => value;

        public static implicit operator IfcPressureMeasure(double? netValue) => new IfcPressureMeasure(netValue);

        public override string ToString() => Convert.ToString(value);
    }
}
