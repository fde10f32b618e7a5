using System;
using System.Linq;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// The IfcChiller is used to cool or chilled a circulating water or another liquid. Within the local system context it constitutes a main graphical element to describe air conditioning solutions for buildings.
    /// </para>
    /// <para>
    /// The IfcChiller takes its heat from water flowing in HVAC systems through a heat producing unit in an IfcBuildingStorey and rejects heat into the outside environment by usage of further transport means like a cooling tower. When the condenser is referred in the midway by coolant (generally water) and the coolant does not pick up the whole cooling requirement and it is recirculated by a condenser pump through a heat sink (cooling tower or spray pond) chilled water is produced in form of water, brine (salt water), or a mix of glycol and water. The physical representation of this heating source is the IfcEnergyConversionDevice, which applies to a design where a cooling media is needed. In comparison the representation of a chiller emphasizes the representation of the avaiable cooling capacity.
    /// </para>
    /// <para>
    /// A chiller transfers the heat absorbed while chilling air or fluid to a cooling medium which is transported to another IfcEnergyConversionDevice. The condition of the air (or procesfluid) that the cooler removes heat from is determined primarily by the relative humidity and the final desired temperature.
    /// </para>
    /// <para>
    /// The chiller (or its condenser subsequently) rejects heat by means of a condenser into a cooling device either from convection, evaporation, and sensible cooling of a further fluid or a combination of the former and is feeding it to IfcCooledBeamType or to the cooling coil of the IfcAirHandlingUnit.
    /// </para>
    /// <para>
    /// The position of the IfcChiller, which is contained within the IfcBuildingStorey structure is taken from its local placement. The position of the chiller itself is defined by its IfcLocalPlacement. The local placement is provided by the ObjectPlacement attribute (inherited from IfcProduct).
    /// </para>
    /// <para> Figure 1: Chiller
    /// </para>
    /// Attribute definitions
    /// <dl>
    /// <dt>PredefinedType</dt>
    /// <dd>
    /// <p>
    /// Identifies the predefined types of a chiller element from which the type required may be set.
    /// </p>
    /// </dd>
    /// </dl>
    /// </summary>
    public class IfcChiller : IfcEnergyConversionDevice
    {
        /// <summary>Identifies the predefined types of a chiller element from which the type required may be set.
        /// </summary>
        /// <value>Attribute Type: IfcChillerTypeEnum OPTIONAL</value>
        public IfcChillerTypeEnum? PredefinedType
        {
            get
            {
                // The stored value may be an enum name held as text or an enum value already set
                // through the setter; both forms are accepted.
                object e = Attributes["PredefinedType"];
                // An empty or unknown name falls through to null instead of letting Enum.Parse
                // throw, so bad stored text reads as "not set".
                if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(IfcChillerTypeEnum), e))
                    return (IfcChillerTypeEnum)Enum.Parse(typeof(IfcChillerTypeEnum),(string)e);
                else if(e is IfcChillerTypeEnum)
                    return (IfcChillerTypeEnum)e;
                else return null;
            }
            // A null value is passed on as it is, which is how the optional type is cleared.
            set { SetAttribute("PredefinedType", value); }
        }

    }

}
