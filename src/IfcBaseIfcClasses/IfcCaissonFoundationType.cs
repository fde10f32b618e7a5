/*
 * Reads and writes a caisson foundation type's non-nullable predefined type, accepting a stored
 * enum value or the exact name of a defined member.
 */
using System;
namespace Ifc.Base.IfcClasses
{
    public class IfcCaissonFoundationType : IfcDeepFoundationType
    {
        #region Fields"
        #endregion

        public IfcCaissonFoundationTypeEnum PredefinedType
        {
            get
            {
                object attribute = Attributes["PredefinedType"];
                if (attribute is string && !string.IsNullOrEmpty((string)attribute) && Enum.IsDefined(typeof(IfcCaissonFoundationTypeEnum), attribute))
                    return (IfcCaissonFoundationTypeEnum)Enum.Parse(typeof(IfcCaissonFoundationTypeEnum), (string)attribute);
                if (attribute is IfcCaissonFoundationTypeEnum)
                    return (IfcCaissonFoundationTypeEnum)attribute;
                // A null, empty or unrecognised value reads as CAISSON, so this getter never
                // returns null and an unset value looks the same as a stored CAISSON.
                return IfcCaissonFoundationTypeEnum.CAISSON;
            }
            set { this.SetAttribute<IfcCaissonFoundationTypeEnum>("PredefinedType", value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
