/*
 * Wraps a planar force as a nullable double; default instances hold null and conversions pass
 * values unchanged.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcPlanarForceMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcPlanarForceMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcPlanarForceMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcPlanarForceMeasure(double? netValue) => new IfcPlanarForceMeasure(netValue);

        /// <summary>
        /// Current-culture formatting; null prints empty.
        /// </summary>
        public override string ToString() => Convert.ToString(value);
    }
}
