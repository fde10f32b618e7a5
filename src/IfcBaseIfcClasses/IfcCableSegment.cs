/*
 * Reads and writes an optional predefined type for a cable segment, stored in the attribute table
 * either as an enum value or as the name of one.
 */
using System;
namespace Ifc.Base.IfcClasses
{
    public class IfcCableSegment : IfcFlowSegment
    {
        #region Fields"
        #endregion

        public IfcCableSegmentTypeEnum? PredefinedType
        {
            get
            {
                object attribute = Attributes["PredefinedType"];
                // Only an exact, defined name reaches Enum.Parse; an empty, unknown or differently
                // cased string, or any other object, gives null.
                if (attribute is string && !string.IsNullOrEmpty((string)attribute) && Enum.IsDefined(typeof(IfcCableSegmentTypeEnum), attribute))
                    return (IfcCableSegmentTypeEnum)Enum.Parse(typeof(IfcCableSegmentTypeEnum), (string)attribute);
                if (attribute is IfcCableSegmentTypeEnum)
                    return (IfcCableSegmentTypeEnum)attribute;
                return null;
            }
            set { this.SetAttribute<IfcCableSegmentTypeEnum?>("PredefinedType", value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
