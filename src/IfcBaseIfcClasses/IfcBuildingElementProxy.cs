/*
 * Reads and writes an optional predefined type for a building element proxy, stored in the
 * attribute table either as an enum value or as the name of one.
 */
using System;
namespace Ifc.Base.IfcClasses
{
    public class IfcBuildingElementProxy : IfcBuiltElement
    {
        #region Fields"
        #endregion

        public IfcBuildingElementProxyTypeEnum? PredefinedType
        {
            get
            {
                object attribute = Attributes["PredefinedType"];
                // Only an exact, defined name reaches Enum.Parse; an empty, unknown or differently
                // cased string, or a value of another type, gives null instead of an exception.
                if (attribute is string && !string.IsNullOrEmpty((string)attribute) && Enum.IsDefined(typeof(IfcBuildingElementProxyTypeEnum), attribute))
                    return (IfcBuildingElementProxyTypeEnum)Enum.Parse(typeof(IfcBuildingElementProxyTypeEnum), (string)attribute);
                if (attribute is IfcBuildingElementProxyTypeEnum)
                    return (IfcBuildingElementProxyTypeEnum)attribute;
                return null;
            }
            set { this.SetAttribute<IfcBuildingElementProxyTypeEnum?>("PredefinedType", value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
