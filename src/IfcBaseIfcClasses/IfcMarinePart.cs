/*
 * Adds a nullable predefined-type enum to a facility part; the value is stored in the shared
 * attribute map.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Reflection;
    public class IfcMarinePart : IfcFacilityPart
    {        
        public IfcMarinePartTypeEnum? PredefinedType
        {
            get 
             {
				Object val = this.Attributes["PredefinedType"];

				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcMarinePartTypeEnum), val))
				{
					return (IfcMarinePartTypeEnum)Enum.Parse(typeof(IfcMarinePartTypeEnum), (string)val);
				}
				else if (val is IfcMarinePartTypeEnum)
				{
					return (IfcMarinePartTypeEnum)val;
				}
				else
				{
					// An empty string, an unrecognised name or a stored value of any other type
					// reads as null, the same as an explicitly stored null.
					return null;
				}
             }
             set 
             { 
				SetAttribute<IfcMarinePartTypeEnum?>("PredefinedType", value);           
			 }
        }
    }
}
