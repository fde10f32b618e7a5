/*
 * Reads and writes an optional predefined type for a cable carrier fitting, stored in the
 * attribute table either as an enum value or as the name of one.
 */
using System;
namespace Ifc.Base.IfcClasses
{
    public class IfcCableCarrierFitting : IfcFlowFitting
    {
        #region Fields"
        #endregion

        public IfcCableCarrierFittingTypeEnum? PredefinedType
        {
            get
            {
                object attribute = Attributes["PredefinedType"];
                // Only an exact, defined name is parsed; an empty, unknown or differently cased
                // string, or a value of another type, falls through to null.
                if (attribute is string && !string.IsNullOrEmpty((string)attribute) && Enum.IsDefined(typeof(IfcCableCarrierFittingTypeEnum), attribute))
                    return (IfcCableCarrierFittingTypeEnum)Enum.Parse(typeof(IfcCableCarrierFittingTypeEnum), (string)attribute);
                if (attribute is IfcCableCarrierFittingTypeEnum)
                    return (IfcCableCarrierFittingTypeEnum)attribute;
                return null;
            }
            set { this.SetAttribute<IfcCableCarrierFittingTypeEnum?>("PredefinedType", value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
