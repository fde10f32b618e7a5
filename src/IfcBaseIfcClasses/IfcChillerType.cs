using System;
using System.Linq;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// The IfcChillerType defines a particular type that than may be assigned to several IfcChiller occurrences.
    /// </para>
    /// Remarks
    /// <list type="bullet">
    /// <item>
    /// Formal propositions: <para>
    /// WR1 : If the PredefinedType is set as USERDEFINED, then ElementType must be provided.
    /// </para>
    /// </item>
    /// </list>
    /// <para>
    /// When an individual occurrence of IfcChiller is defined, an IfcRelDefinesByType relationship is used to assign the IfcChiller to its corresponding types defined by IfcChillerType. The Objectified relationship (IfcRelDefinesByType) applies to all occurrences that are grouped under the IfcChillerType.
    /// </para>
    /// <para>
    /// Although a type definition for chillers typically identify a construction kit or family, it is not explicitly required to assign an IfcChiller to a type. It would make the inclusion of attribute data into the IfcChiller much simpler.
    /// </para>
    /// <para>
    /// The use of an express type definition is optional, but it is recommended to fill in all necessary IfcChiller occurrences and use IfcChillerType only in those situations, where data has to be divided into HVAC system production data and appearance/installation data.
    /// </para>
    /// IfcChiller's type, the IfcChillerType conveys information about the subtype of the component, IfcChillerTypeEnum.
    /// <dl>
    /// <dt>PredefinedType</dt>
    /// <dd>
    /// <p>
    /// Identifies the predefined types of a chiller element from which the type required may be set.
    /// </p>
    /// </dd>
    /// </dl>
    /// </summary>
    public class IfcChillerType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// Identifies the predefined types of a chiller element from which the type required may be set.
        /// </summary>
        public IfcChillerTypeEnum PredefinedType
        {
            get
            {
                // Accepts the enum name as text or the enum value itself, as in the occurrence
                // class.
                object e = Attributes["PredefinedType"];
                // Unlike IfcChiller, which returns null, this getter is non-nullable, so unset,
                // empty or unknown text falls back to AIRCOOLED.
                if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(IfcChillerTypeEnum), e))
                    return (IfcChillerTypeEnum)Enum.Parse(typeof(IfcChillerTypeEnum),(string)e);
                else if(e is IfcChillerTypeEnum)
                    return (IfcChillerTypeEnum)e;
                else return IfcChillerTypeEnum.AIRCOOLED;
            }
            set { SetAttribute("PredefinedType", value); }
        }
    }

}
