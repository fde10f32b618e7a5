/*
 * Holds a sectional area integral as an optional double; all members read or write that one field.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public struct IfcSectionalAreaIntegralMeasure : IfcDerivedMeasureValue
    {
        private double? value;

        public IfcSectionalAreaIntegralMeasure(double? value) => this.value = value;

        public static implicit operator double? (IfcSectionalAreaIntegralMeasure ifcValue) => ifcValue.value;

        public object GetRawValue() => value;

        public static implicit operator IfcSectionalAreaIntegralMeasure(double? netValue) => new IfcSectionalAreaIntegralMeasure(netValue);

        /// <summary>
        /// Null formats as empty text; other values use the current culture.
        /// </summary>
        public override string ToString() => Convert.ToString(value);
    }
}
