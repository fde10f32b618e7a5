/*
 * Adds a nullable predefined-type enum to a facility; the value is read from and written to the
 * shared attribute map.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Reflection;
    public class IfcMarineFacility : IfcFacility
    {        
        public IfcMarineFacilityTypeEnum? PredefinedType
        {
            get 
             {
				Object val = this.Attributes["PredefinedType"];

				// Enum.IsDefined with a string matches member names exactly and case-sensitively,
				// so a name in other casing, or a numeric string such as "3", is not parsed and
				// reads as null.
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcMarineFacilityTypeEnum), val))
				{
					return (IfcMarineFacilityTypeEnum)Enum.Parse(typeof(IfcMarineFacilityTypeEnum), (string)val);
				}
				else if (val is IfcMarineFacilityTypeEnum)
				{
					return (IfcMarineFacilityTypeEnum)val;
				}
				else
				{
					return null;
				}
             }
             set 
             { 
				SetAttribute<IfcMarineFacilityTypeEnum?>("PredefinedType", value);           
			 }
        }
    }
}
