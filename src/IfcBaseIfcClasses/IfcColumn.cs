using System;
using System.Linq;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// An IfcColumn is defined as a structural-architectural horizontal or vertical construction element having an usage or intended purpose as specified in its IfcColumnType.PredefinedType attribute.
    /// An IfcColumn may represent bolt column, a column of mechanical joints, etc.
    /// IfcColumn is assigned to one IfcBuildingStorey within the spatial structure using an IfcRelContainedInSpatialStructure relationship.
    /// NOTE  The position within the spatial structure refers to the relative placement in relation to the buildings coordinate system (or in case of leveled buildings to the overall storey coordinate system).
    /// Type declaration and attribute overrides
    /// The type of the assembly is indicated by an IfcRelDefinesByType relationship with IfcColumnType.
    /// The occurrence of IfcColumn can have its single attributes or the IfcMaterialProfileSet (or IfcMaterialProfileSetUsage) overridden. Some general remarks apply to those items.
    /// An occurrence of IfcColumn attribute and IfcMaterialProfileSet override the setting given at the type definition level for the specific occurrence.
    /// </summary>
    public class IfcColumn : IfcBuiltElement
    {
        /// <value>Formal derivation: <para>
        /// Identifies the predefined types of a column element from which the type required may be set.
        /// </para>
        /// </value>
        /// <remarks>
        /// <list type="bullet">
        /// <item><term><c>WR1</c>:</term><description>
        /// SELF.Predefinedtype<>USERDEFINED OR
        /// (SELF.Predefinedtype=USERDEFINED AND EXISTS(SELF.ElementType))
        /// </description></item>
        /// </list>
        /// </remarks>
        public IfcColumnTypeEnum? PredefinedType
        {
            get
            {
                // A stored name or an enum value is accepted.
                object e = Attributes["PredefinedType"];
                // Unknown or empty text gives null, because an occurrence may leave its type to
                // its type object.
                if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(IfcColumnTypeEnum), e))
                    return (IfcColumnTypeEnum)Enum.Parse(typeof(IfcColumnTypeEnum),(string)e);
                else if(e is IfcColumnTypeEnum)
                    return (IfcColumnTypeEnum)e;
                else return null;
            }
            set { SetAttribute("PredefinedType", value); }
        }

    }

}
