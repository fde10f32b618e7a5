/*
 * Reads and writes a cable fitting type's non-nullable predefined type, accepting a stored enum
 * value or the exact name of a defined member.
 */
using System;
namespace Ifc.Base.IfcClasses
{
    public class IfcCableFittingType : IfcFlowFittingType
    {
        #region Fields"
        #endregion

        public IfcCableFittingTypeEnum PredefinedType
        {
            get
            {
                object attribute = Attributes["PredefinedType"];
                if (attribute is string && !string.IsNullOrEmpty((string)attribute) && Enum.IsDefined(typeof(IfcCableFittingTypeEnum), attribute))
                    return (IfcCableFittingTypeEnum)Enum.Parse(typeof(IfcCableFittingTypeEnum), (string)attribute);
                if (attribute is IfcCableFittingTypeEnum)
                    return (IfcCableFittingTypeEnum)attribute;
                // A null, empty or unrecognised value reads as CONNECTOR, so this getter never
                // returns null and an unset value looks like a stored CONNECTOR.
                return IfcCableFittingTypeEnum.CONNECTOR;
            }
            set { this.SetAttribute<IfcCableFittingTypeEnum>("PredefinedType", value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
