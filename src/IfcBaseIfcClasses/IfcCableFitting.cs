/*
 * Reads and writes an optional predefined type for a cable fitting, stored in the attribute table
 * either as an enum value or as the name of one.
 */
using System;
namespace Ifc.Base.IfcClasses
{
    public class IfcCableFitting : IfcFlowFitting
    {
        #region Fields"
        #endregion

        public IfcCableFittingTypeEnum? PredefinedType
        {
            get
            {
                object attribute = Attributes["PredefinedType"];
                // Only an exact, defined name reaches Enum.Parse; an empty, unknown or differently
                // cased string, or any other object, gives null.
                if (attribute is string && !string.IsNullOrEmpty((string)attribute) && Enum.IsDefined(typeof(IfcCableFittingTypeEnum), attribute))
                    return (IfcCableFittingTypeEnum)Enum.Parse(typeof(IfcCableFittingTypeEnum), (string)attribute);
                if (attribute is IfcCableFittingTypeEnum)
                    return (IfcCableFittingTypeEnum)attribute;
                return null;
            }
            set { this.SetAttribute<IfcCableFittingTypeEnum?>("PredefinedType", value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
