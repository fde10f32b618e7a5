/*
 * Reads and writes an optional predefined type for a burner, stored in the attribute table either
 * as an enum value or as the name of one.
 */
using System;
namespace Ifc.Base.IfcClasses
{
    public class IfcBurner : IfcEnergyConversionDevice
    {
        #region Fields"
        #endregion

        public IfcBurnerTypeEnum? PredefinedType
        {
            get
            {
                object attribute = Attributes["PredefinedType"];
                // Only exact defined names are parsed; any other string or object gives null
                // rather than an exception.
                if (attribute is string && !string.IsNullOrEmpty((string)attribute) && Enum.IsDefined(typeof(IfcBurnerTypeEnum), attribute))
                    return (IfcBurnerTypeEnum)Enum.Parse(typeof(IfcBurnerTypeEnum), (string)attribute);
                if (attribute is IfcBurnerTypeEnum)
                    return (IfcBurnerTypeEnum)attribute;
                return null;
            }
            set { this.SetAttribute<IfcBurnerTypeEnum?>("PredefinedType", value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
