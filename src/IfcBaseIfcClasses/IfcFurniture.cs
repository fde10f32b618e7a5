/*
 * Exposes the furniture's PredefinedType as a nullable enum. The getter accepts a stored enum
 * value or an exactly matching name, and returns null otherwise.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcFurniture : IfcFurnishingElement
	{
		public IfcFurnitureTypeEnum? PredefinedType
		{
			get
			{
				object value = Attributes["PredefinedType"];
				if(value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcFurnitureTypeEnum), (string)value))
					return (IfcFurnitureTypeEnum)Enum.Parse(typeof(IfcFurnitureTypeEnum), (string)value);
				if(value is IfcFurnitureTypeEnum)
					return (IfcFurnitureTypeEnum)value;
				return null;
				
			}
			set { SetAttribute("PredefinedType", value); }
		}
	}
}
