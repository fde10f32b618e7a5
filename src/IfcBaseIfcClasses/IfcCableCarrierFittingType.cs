/*
 * Reads and writes a cable carrier fitting type's non-nullable predefined type, accepting a stored
 * enum value or the exact name of a defined member.
 */
using System;
namespace Ifc.Base.IfcClasses
{
    public class IfcCableCarrierFittingType : IfcFlowFittingType
    {
        #region Fields"
        #endregion

        public IfcCableCarrierFittingTypeEnum PredefinedType
        {
            get
            {
                object attribute = Attributes["PredefinedType"];
                if (attribute is string && !string.IsNullOrEmpty((string)attribute) && Enum.IsDefined(typeof(IfcCableCarrierFittingTypeEnum), attribute))
                    return (IfcCableCarrierFittingTypeEnum)Enum.Parse(typeof(IfcCableCarrierFittingTypeEnum), (string)attribute);
                if (attribute is IfcCableCarrierFittingTypeEnum)
                    return (IfcCableCarrierFittingTypeEnum)attribute;
                // A null, empty or unrecognised value reads as BEND, so this getter never returns
                // null and an unset value looks the same as a stored BEND.
                return IfcCableCarrierFittingTypeEnum.BEND;
            }
            set { this.SetAttribute<IfcCableCarrierFittingTypeEnum>("PredefinedType", value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
