using System;
using System.Linq;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// The IfcCommunicationsApplianceType defines a particular type that than may be assigned to several IfcCommunicationsAppliance occurrences.
    /// </para>
    /// <para>
    /// When an individual occurrence of IfcCommunicationsAppliance is defined, an IfcRelDefinesByType relationship is used to assign the IfcCommunicationsAppliance to its corresponding types defined by IfcCommunicationsApplianceType. The Objectified relationship applies to all occurrences that are grouped under the IfcCommunicationsApplianceType.
    /// </para>
    /// <para>
    /// Although a type definition for appliances typically identifies a construction kit or family, it is not explicitly required to assign an IfcCommunicationsAppliance to a type. It would make the inclusion of attribute data into the IfcCommunicationsAppliance much simpler.
    /// </para>
    /// <para>
    /// The use of an express type definition is optional. It recommended to fill in all necessary IfcCommunicationsAppliance occurrences and use IfcCommunicationsApplianceType only in those situations, where data has to be divided into HVAC system production data and appearance/installation data.
    /// </para>
    /// Communications Appliance Type
    /// <ul type="disc">
    /// <li>Available appliance types: Predefined Type Definitions: COMMUNICATIONSAPPLIANCETYPE</li>
    /// <li>UserDefined appliance type: USERDEFINED, NOTDEFINED</li>
    /// </ul>
    /// <dl>
    /// <dt>PredefinedType</dt>
    /// <dd>
    /// <p>
    /// Identifies the predefined types of a communication device element from which the type required may be set.
    /// </p>
    /// </dd>
    /// </dl>
    /// </summary>
    public class IfcCommunicationsApplianceType : IfcFlowTerminalType
    {
        /// <summary>
        /// Identifies the predefined types of a communication device element from which the type required may be set.
        /// NOTE: Setting this attribute to USERDEFINED indicates that an object is externally defined, i.e., is a member of a user defined subtype of the corresponding entity.
        /// </summary>
        public IfcCommunicationsApplianceTypeEnum PredefinedType
        {
            get
            {
                // Accepts a stored name or an enum value.
                object e = Attributes["PredefinedType"];
                // Returns ANTENNA when nothing valid is stored. A read value therefore cannot tell
                // an unset attribute from one that was set to ANTENNA.
                if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(IfcCommunicationsApplianceTypeEnum), e))
                    return (IfcCommunicationsApplianceTypeEnum)Enum.Parse(typeof(IfcCommunicationsApplianceTypeEnum),(string)e);
                else if(e is IfcCommunicationsApplianceTypeEnum)
                    return (IfcCommunicationsApplianceTypeEnum)e;
                else return IfcCommunicationsApplianceTypeEnum.ANTENNA;
            }
            // The setter takes a non-nullable value, so this type cannot be cleared to null
            // through it.
            set { SetAttribute("PredefinedType", value); }
        }
    }

}
