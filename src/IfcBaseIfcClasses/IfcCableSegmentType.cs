/*
 * Reads and writes a cable segment type's non-nullable predefined type, accepting a stored enum
 * value or the exact name of a defined member.
 */
using System;
namespace Ifc.Base.IfcClasses
{
    public class IfcCableSegmentType : IfcFlowSegmentType
    {
        #region Fields"
        #endregion

        public IfcCableSegmentTypeEnum PredefinedType
        {
            get
            {
                object attribute = Attributes["PredefinedType"];
                if (attribute is string && !string.IsNullOrEmpty((string)attribute) && Enum.IsDefined(typeof(IfcCableSegmentTypeEnum), attribute))
                    return (IfcCableSegmentTypeEnum)Enum.Parse(typeof(IfcCableSegmentTypeEnum), (string)attribute);
                if (attribute is IfcCableSegmentTypeEnum)
                    return (IfcCableSegmentTypeEnum)attribute;
                // A null, empty or unrecognised value reads as BUSBARSEGMENT, so this getter never
                // returns null and an unset value looks like a stored BUSBARSEGMENT.
                return IfcCableSegmentTypeEnum.BUSBARSEGMENT;
            }
            set { this.SetAttribute<IfcCableSegmentTypeEnum>("PredefinedType", value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
