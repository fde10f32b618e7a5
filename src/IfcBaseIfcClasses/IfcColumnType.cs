using System;
using System.Linq;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// IfcColumnType
    /// IfcColumnType declares a list of IfcColumn occurrences by assigning IfcRelDefinesByType relationship.
    /// Remarks
    /// Formal propositions:
    /// WR1 : If the PredefinedType is set as USERDEFINED, then ElementType must be provided.
    /// Module and layer information definition
    ///  IfcColumnType is of a separate entity, since an occurrence of an IfcColumn does not need an type declaration but might be linked to one. Please refer to the definition of relationship IfcRelDefinesByType in IfcKernel.
    /// 
    /// In addition to the provided module definition an IfcColumnType may carry style information for the representation.
    /// Type definition and occurrence parameters (from type definition)
    /// The IfcColumnType supplies additional information, to the attribute set definition of the IfcColumn occurrences.
    /// </summary>
    public class IfcColumnType : IfcBuiltElementType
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
        public IfcColumnTypeEnum PredefinedType
        {
            get
            {
                object e = Attributes["PredefinedType"];
                // Returns COLUMN when nothing valid is stored; this getter never returns null.
                if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(IfcColumnTypeEnum), e))
                    return (IfcColumnTypeEnum)Enum.Parse(typeof(IfcColumnTypeEnum),(string)e);
                else if(e is IfcColumnTypeEnum)
                    return (IfcColumnTypeEnum)e;
                else return IfcColumnTypeEnum.COLUMN;
            }
            set { SetAttribute("PredefinedType", value); }
        }

    }

}
