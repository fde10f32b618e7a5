/*
 * Reads and writes a burner type's non-nullable predefined type, accepting a stored enum value or
 * the exact name of a defined member.
 */
using System;
namespace Ifc.Base.IfcClasses
{
    public class IfcBurnerType : IfcEnergyConversionDeviceType
    {
        #region Fields"
        #endregion

        public IfcBurnerTypeEnum PredefinedType
        {
            get
            {
                object attribute = Attributes["PredefinedType"];
                if (attribute is string && !string.IsNullOrEmpty((string)attribute) && Enum.IsDefined(typeof(IfcBurnerTypeEnum), attribute))
                    return (IfcBurnerTypeEnum)Enum.Parse(typeof(IfcBurnerTypeEnum), (string)attribute);
                if (attribute is IfcBurnerTypeEnum)
                    return (IfcBurnerTypeEnum)attribute;
                // A null, empty or unrecognised value reads as USERDEFINED, so this getter never
                // returns null.
                return IfcBurnerTypeEnum.USERDEFINED;
            }
            set { this.SetAttribute<IfcBurnerTypeEnum>("PredefinedType", value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
