using System;
using System.Linq;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// IfcChimneyType
    /// IfcChimneyType declares a list of IfcChimney occurrences by assigning IfcRelDefinesByType relationship.
    /// Remarks
    /// Formal propositions:
    /// WR1 : If the PredefinedType is set as USERDEFINED, then ElementType must be provided.
    /// Module and layer information definition
    ///  IfcChimneyType is of a separate entity, since an occurrence of an IfcChimney does not need an type declaration but might be linked to one. Please refer to the definition of relationship IfcRelDefinesByType in IfcKernel.
    /// 
    /// In addition to the provided module definition an IfcChimneyType may carry style information for the representation.
    /// Type definition and occurrence parameters (from type definition)
    /// The IfcChimneyType supplies additional information, to the definition of the IfcChimney occurrences (via an IfcMaterialLayerSet).
    /// </summary>
    public class IfcChimneyType : IfcBuiltElementType
    {
        /// <value>Formal derivation: <para>
        /// Identifies the predefined types of a chimney element from which the type required may be set.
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
        public IfcChimneyTypeEnum PredefinedType
        {
            // Type objects always yield a value. When nothing usable is stored, USERDEFINED is
            // returned, so a read value does not tell whether the attribute was ever set.
            get
            {
                object e = Attributes["PredefinedType"];
                if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(IfcChimneyTypeEnum), e))
                    return (IfcChimneyTypeEnum)Enum.Parse(typeof(IfcChimneyTypeEnum),(string)e);
                else if(e is IfcChimneyTypeEnum)
                    return (IfcChimneyTypeEnum)e;
                else return IfcChimneyTypeEnum.USERDEFINED;
            }
            set { SetAttribute("PredefinedType", value); }
        }

    }

}
