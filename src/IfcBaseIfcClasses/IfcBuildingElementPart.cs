/*
 * Reads and writes an optional predefined type for a building element part, stored in the
 * attribute table either as an enum value or as the name of one.
 */
using System;
namespace Ifc.Base.IfcClasses
{
    public class IfcBuildingElementPart : IfcElementComponent
    {
        #region Fields"
        #endregion

        public IfcBuildingElementPartTypeEnum? PredefinedType
        {
            get
            {
                object attribute = Attributes["PredefinedType"];
                // Only an exact, defined name is parsed, so Enum.Parse cannot throw here; an
                // empty, unknown or differently cased string, or any other stored object, falls
                // through to null.
                if (attribute is string && !string.IsNullOrEmpty((string)attribute) && Enum.IsDefined(typeof(IfcBuildingElementPartTypeEnum), attribute))
                    return (IfcBuildingElementPartTypeEnum)Enum.Parse(typeof(IfcBuildingElementPartTypeEnum), (string)attribute);
                if (attribute is IfcBuildingElementPartTypeEnum)
                    return (IfcBuildingElementPartTypeEnum)attribute;
                return null;
            }
            set { this.SetAttribute<IfcBuildingElementPartTypeEnum?>("PredefinedType", value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
