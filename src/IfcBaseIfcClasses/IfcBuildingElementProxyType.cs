/*
 * Reads and writes the non-nullable predefined type of a building element proxy type, accepting a
 * stored enum value or the exact name of a defined member.
 */
using System;
namespace Ifc.Base.IfcClasses
{
    public class IfcBuildingElementProxyType : IfcBuiltElementType
    {
        #region Fields"
        #endregion

        public IfcBuildingElementProxyTypeEnum PredefinedType
        {
            get
            {
                object attribute = Attributes["PredefinedType"];
                if (attribute is string && !string.IsNullOrEmpty((string)attribute) && Enum.IsDefined(typeof(IfcBuildingElementProxyTypeEnum), attribute))
                    return (IfcBuildingElementProxyTypeEnum)Enum.Parse(typeof(IfcBuildingElementProxyTypeEnum), (string)attribute);
                if (attribute is IfcBuildingElementProxyTypeEnum)
                    return (IfcBuildingElementProxyTypeEnum)attribute;
                // Any null, empty or unrecognised value reads as COMPLEX, so this getter never
                // returns null and an unset value looks the same as a stored COMPLEX.
                return IfcBuildingElementProxyTypeEnum.COMPLEX;
            }
            set { this.SetAttribute<IfcBuildingElementProxyTypeEnum>("PredefinedType", value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
