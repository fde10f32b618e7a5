/*
 * Gives the product resource an optional PredefinedType, parsed from a stored constant name or
 * taken from a stored enum value, and null otherwise.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcConstructionProductResource : IfcConstructionResource
    {
		#region Attributes

        public IfcConstructionProductResourceTypeEnum? PredefinedType
        {
            get
            {
                var value = Attributes["PredefinedType"];

                // Matching is by exact name: "ASSEMBLY" parses, while "assembly" or an empty
                // string returns null.
                if(value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcConstructionProductResourceTypeEnum), value))
                    return (IfcConstructionProductResourceTypeEnum?) Enum.Parse(typeof(IfcConstructionProductResourceTypeEnum), (string)value);

                if(value is IfcConstructionProductResourceTypeEnum)
                    return (IfcConstructionProductResourceTypeEnum?)value;
                    
                return null;
            }
            set { this.SetAttribute("PredefinedType", value); }
        }
		#endregion
    }
}
