/*
 * Reads and writes an optional predefined type for a caisson foundation, stored in the attribute
 * table either as an enum value or as the name of one.
 */
using System;
namespace Ifc.Base.IfcClasses
{
    public class IfcCaissonFoundation : IfcDeepFoundation
    {
        #region Fields"
        #endregion

        public IfcCaissonFoundationTypeEnum? PredefinedType
        {
            get
            {
                object attribute = Attributes["PredefinedType"];
                // Only an exact, defined name is parsed; an empty, unknown or differently cased
                // string, or a value of another type, falls through to null.
                if (attribute is string && !string.IsNullOrEmpty((string)attribute) && Enum.IsDefined(typeof(IfcCaissonFoundationTypeEnum), attribute))
                    return (IfcCaissonFoundationTypeEnum)Enum.Parse(typeof(IfcCaissonFoundationTypeEnum), (string)attribute);
                if (attribute is IfcCaissonFoundationTypeEnum)
                    return (IfcCaissonFoundationTypeEnum)attribute;
                return null;
            }
            set { this.SetAttribute<IfcCaissonFoundationTypeEnum?>("PredefinedType", value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
