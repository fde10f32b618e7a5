/*
 * Reads and writes an optional predefined type for a cable carrier segment, stored in the
 * attribute table either as an enum value or as the name of one.
 */
using System;
namespace Ifc.Base.IfcClasses
{
    public class IfcCableCarrierSegment : IfcFlowSegment
    {
        #region Fields"
        #endregion

        public IfcCableCarrierSegmentTypeEnum? PredefinedType
        {
            get
            {
                object attribute = Attributes["PredefinedType"];
                // Only an exact, defined name is parsed; an empty, unknown or differently cased
                // string, or a value of another type, falls through to null.
                if (attribute is string && !string.IsNullOrEmpty((string)attribute) && Enum.IsDefined(typeof(IfcCableCarrierSegmentTypeEnum), attribute))
                    return (IfcCableCarrierSegmentTypeEnum)Enum.Parse(typeof(IfcCableCarrierSegmentTypeEnum), (string)attribute);
                if (attribute is IfcCableCarrierSegmentTypeEnum)
                    return (IfcCableCarrierSegmentTypeEnum)attribute;
                return null;
            }
            set { this.SetAttribute<IfcCableCarrierSegmentTypeEnum?>("PredefinedType", value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
