/*
 * Reads and writes a cable carrier segment type's non-nullable predefined type, accepting a stored
 * enum value or the exact name of a defined member.
 */
using System;
namespace Ifc.Base.IfcClasses
{
    public class IfcCableCarrierSegmentType : IfcFlowSegmentType
    {
        #region Fields"
        #endregion

        public IfcCableCarrierSegmentTypeEnum PredefinedType
        {
            get
            {
                object attribute = Attributes["PredefinedType"];
                if (attribute is string && !string.IsNullOrEmpty((string)attribute) && Enum.IsDefined(typeof(IfcCableCarrierSegmentTypeEnum), attribute))
                    return (IfcCableCarrierSegmentTypeEnum)Enum.Parse(typeof(IfcCableCarrierSegmentTypeEnum), (string)attribute);
                if (attribute is IfcCableCarrierSegmentTypeEnum)
                    return (IfcCableCarrierSegmentTypeEnum)attribute;
                // A null, empty or unrecognised value reads as CABLEBRACKET, so this getter never
                // returns null and an unset value looks like a stored CABLEBRACKET.
                return IfcCableCarrierSegmentTypeEnum.CABLEBRACKET;
            }
            set { this.SetAttribute<IfcCableCarrierSegmentTypeEnum>("PredefinedType", value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
