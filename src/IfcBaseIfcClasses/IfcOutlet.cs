using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>Element, usually attached to building structures or fixed to a plenum or partition system, that is intended to be connected to a pipe, duct or cable carried by other IfcDistributionFlowElements.</para>
    /// </summary>
    public class IfcOutlet : IfcFlowTerminal
    {
        /// <summary>
        /// <para>Identifies the predefined types of an outlet element from which the type required may be set.</para>
        /// </summary>
        public IfcOutletTypeEnum? PredefinedType
        {
            get
            {
                var val = this.Attributes["PredefinedType"];
                // A string is accepted only when it exactly matches an enum member name.
                // Enum.IsDefined with a string is case sensitive and checks names only, so "3" or
                // a lower-case name falls through.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcOutletTypeEnum), val))
                    return (IfcOutletTypeEnum)Enum.Parse(typeof(IfcOutletTypeEnum), (string)val);
                // A value already stored as the enum type is returned as is.
                if (val is IfcOutletTypeEnum)
                    return (IfcOutletTypeEnum)val;
                // Missing, empty or unrecognised values all read as null, so "not set" and
                // "unreadable" look the same.
                return null;
            }
            set
            {
                this.SetAttribute<IfcOutletTypeEnum?>("PredefinedType", value);
            }
        }
    }
}
