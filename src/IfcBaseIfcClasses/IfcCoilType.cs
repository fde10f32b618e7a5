using System;
using System.Linq;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// The IfcCoilType defines a particular type that than may be assigned to several IfcCoil occurrences.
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
    /// When an individual occurrence of IfcCoil is defined, an IfcRelDefinesByType relationship is used to assign the IfcCoil to its corresponding types defined by IfcCoilType. The Objectified relationship (IfcRelDefinesByType) applies to all occurrences that are grouped under the IfcCoilType.
    /// </para>
    /// <para>
    /// Although a type definition for coils typically identify a construction kit or family, it is not explicitly required to assign an IfcCoil to a type. It would make the inclusion of attribute data into the IfcCoil much simpler.
    /// </para>
    /// <para>
    /// The use of an express type definition is optional, but it is recommended to fill in all necessary IfcCoil occurrences and use IfcCoilType only in those situations, where data has to be divided into HVAC system production data and appearance/installation data.
    /// </para>
    /// IfcCoil's type, the IfcCoilType conveys information about the subtype of the component, IfcCoilTypeEnum.
    /// <dl>
    /// <dt>PredefinedType</dt>
    /// <dd>
    /// <p>
    /// Identifies the predefined types of a coil element from which the type required may be set.
    /// </p>
    /// </dd>
    /// </dl>
    /// </summary>
    public class IfcCoilType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// Identifies the predefined types of a coil element from which the type required may be set.
        /// </summary>
        public IfcCoilTypeEnum PredefinedType
        {
            get
            {
                // Accepts a stored name or an enum value.
                object e = Attributes["PredefinedType"];
                // If nothing valid is stored, DXCOOLINGCOIL is returned rather than null, because
                // this property is not nullable.
                if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(IfcCoilTypeEnum), e))
                    return (IfcCoilTypeEnum)Enum.Parse(typeof(IfcCoilTypeEnum),(string)e);
                else if(e is IfcCoilTypeEnum)
                    return (IfcCoilTypeEnum)e;
                else return IfcCoilTypeEnum.DXCOOLINGCOIL;
            }
            set { SetAttribute("PredefinedType", value); }
        }
    }

}
