using System;
using System.Linq;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// The IfcCommunicationsAppliance denotes any type of appliances used to provide signal distribution to clients within or to outside buildings. It may also server entertainment or security monitoring purposes.
    /// </para>
    /// <para>
    /// The IfcCommunicationsAppliance serves to connect clients with telephone, network or even cable TV services connections.
    /// </para>
    /// <para>
    /// The position of the appliance, which is contained within the IfcBuildingStorey structure is taken from its local placement. The position of the appliance itself is defined by its IfcLocalPlacement. The local placement is provided by the ObjectPlacement attribute (inherited from IfcProduct).
    /// </para>
    /// The appliance type may be determined using the PredefinedType.
    /// <dl>
    /// <dt>PredefinedType</dt>
    /// <dd>
    /// <p>
    /// Identifies the predefined types of a communication appliance element from which the type required may be set.
    /// </p>
    /// </dd>
    /// </dl>
    /// </summary>
    public class IfcCommunicationsAppliance : IfcFlowTerminal
    {
        /// <summary>
        ///  >> IfcDistributionElement.PredefinedType
        /// </summary>
        public IfcCommunicationsApplianceTypeEnum? PredefinedType
        {
            get
            {
                // Accepts a stored name or an enum value.
                object e = Attributes["PredefinedType"];
                // Invalid or empty text reads as null, so the optional type counts as unset.
                if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(IfcCommunicationsApplianceTypeEnum), e))
                    return (IfcCommunicationsApplianceTypeEnum)Enum.Parse(typeof(IfcCommunicationsApplianceTypeEnum),(string)e);
                else if(e is IfcCommunicationsApplianceTypeEnum)
                    return (IfcCommunicationsApplianceTypeEnum)e;
                else return null;
            }
            set { SetAttribute("PredefinedType", value); }
        }

    }

}
