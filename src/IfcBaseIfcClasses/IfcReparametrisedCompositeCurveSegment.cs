/*
 * Adds a parameter length stored as a nullable double attribute.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcReparametrisedCompositeCurveSegment : IfcCompositeCurveSegment
    {
        public IfcParameterValue ParamLength
        {
            get
            {
                // The attribute must be a boxed double or null; any other boxed type makes the
                // unboxing cast throw.
                return (IfcParameterValue)(double?)this.Attributes["ParamLength"];
            }
            set
            {
                this.SetAttribute<System.Nullable<double>>("ParamLength", value);
            }
        }
    }
}
