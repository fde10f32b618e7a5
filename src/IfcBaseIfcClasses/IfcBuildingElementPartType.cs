/*
 * Reads and writes the non-nullable predefined type of a building element part type, accepting
 * either a stored enum value or the exact name of a defined member.
 */
using System;
namespace Ifc.Base.IfcClasses
{
    public class IfcBuildingElementPartType : IfcElementComponentType
    {
        #region Fields"
        #endregion

        public IfcBuildingElementPartTypeEnum PredefinedType
        {
            get
            {
                object attribute = Attributes["PredefinedType"];
                if (attribute is string && !string.IsNullOrEmpty((string)attribute) && Enum.IsDefined(typeof(IfcBuildingElementPartTypeEnum), attribute))
                    return (IfcBuildingElementPartTypeEnum)Enum.Parse(typeof(IfcBuildingElementPartTypeEnum), (string)attribute);
                if (attribute is IfcBuildingElementPartTypeEnum)
                    return (IfcBuildingElementPartTypeEnum)attribute;
                // A null, empty, unknown or differently cased value reads as APRON, so this getter
                // never returns null and cannot tell an unset value from a stored APRON.
                return IfcBuildingElementPartTypeEnum.APRON;
            }
            set { this.SetAttribute<IfcBuildingElementPartTypeEnum>("PredefinedType", value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
