/*
 * Holds a building system's optional predefined type and its long name in the attribute table. The
 * type getter accepts either a stored enum value or the exact name of a defined member, and the
 * long name is stored as a plain string.
 */
using System;
namespace Ifc.Base.IfcClasses
{
    public class IfcBuildingSystem : IfcSystem
    {
        #region Fields"
        #endregion

        public IfcBuildingSystemTypeEnum? PredefinedType
        {
            get
            {
                object attribute = Attributes["PredefinedType"];
                // An empty, unknown or differently cased name gives null, because Enum.Parse is
                // reached only for names that Enum.IsDefined accepts.
                if (attribute is string && !string.IsNullOrEmpty((string)attribute) && Enum.IsDefined(typeof(IfcBuildingSystemTypeEnum), attribute))
                    return (IfcBuildingSystemTypeEnum)Enum.Parse(typeof(IfcBuildingSystemTypeEnum), (string)attribute);
                if (attribute is IfcBuildingSystemTypeEnum)
                    return (IfcBuildingSystemTypeEnum)attribute;
                return null;
            }
            set { this.SetAttribute<IfcBuildingSystemTypeEnum?>("PredefinedType", value); }
        }

        public IfcLabel LongName
        {
            get { return (IfcLabel)(string)Attributes["LongName"]; }
            set { this.SetAttribute("LongName", (string)value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
