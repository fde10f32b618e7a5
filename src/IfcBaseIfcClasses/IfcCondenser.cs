using System;
using System.Linq;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// The IfcCondenser is used to convert the high pressure gas to its liquid form via heat rejection.
    /// </para>
    /// <para>
    /// IfcCondenser is either used with refrigeration and/or within within air conditioning systems commonly being combined with an IfcChiller. It enhances the effectivness of the cycle - evaporator, useful refrigerant effect, heat removed in the evaporator, heat added in the condenser.
    /// </para>
    /// <para>
    /// The position of the condenser, which is contained within the IfcBuildingStorey structure is taken from its local placement. The position of the element itself is defined by its IfcLocalPlacement. The local placement is provided by the ObjectPlacement attribute (inherited from IfcProduct).
    /// </para>
    /// The physical appearance of the condenser may be determined through its PredefinedType and the information of the handling host.
    /// <dl>
    /// <dt>PredefinedType</dt>
    /// <dd>
    /// <p>
    /// Identifies the predefined types of a Condenser element from which the type required may be set.
    /// </p>
    /// </dd>
    /// </dl>
    /// </summary>
    public class IfcCondenser : IfcEnergyConversionDevice
    {
        /// <summary>Identifies the predefined types of a Condenser element from which the type required may be set.
        /// </summary>
        /// <value>Attribute Type: IfcCondenserTypeEnum OPTIONAL</value>
        public IfcCondenserTypeEnum? PredefinedType
        {
            get
            {
                // Accepts a stored name or an enum value.
                object e = Attributes["PredefinedType"];
                // Empty or undefined text gives null, matching the optional type.
                if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(IfcCondenserTypeEnum), e))
                    return (IfcCondenserTypeEnum)Enum.Parse(typeof(IfcCondenserTypeEnum),(string)e);
                else if(e is IfcCondenserTypeEnum)
                    return (IfcCondenserTypeEnum)e;
                else return null;
            }
            set { SetAttribute("PredefinedType", value); }
        }

    }

}
