using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>Element, usually attached to building structures or fixed to a plenum or partition system, that is intended to be connected to a pipe, duct or cable carried by other IfcDistributionFlowElements.</para>
    /// </summary>
    public class IfcOutletType : IfcFlowTerminalType
    {
        /// <summary>
        /// <para>Identifies the predefined types of an outlet element from which the type required can be set.</para>
        /// </summary>
        public IfcOutletTypeEnum PredefinedType
        {
            get
            {
                var val = this.Attributes["PredefinedType"];
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcOutletTypeEnum), val))
                    return (IfcOutletTypeEnum)Enum.Parse(typeof(IfcOutletTypeEnum), (string)val);
                if (val is IfcOutletTypeEnum)
                    return (IfcOutletTypeEnum)val;
                // This property is non-nullable, so a missing or unrecognised value reads as
                // AUDIOVISUALOUTLET. A stored AUDIOVISUALOUTLET cannot be told apart from an unset
                // one.
                return IfcOutletTypeEnum.AUDIOVISUALOUTLET;
            }
            set
            {
                this.SetAttribute<IfcOutletTypeEnum>("PredefinedType", value);
            }
        }
    }
}
