/*
 * Reads two enum attributes of a furniture type using the same parse rules: a stored enum value or
 * an exactly matching member name is returned. AssemblyPlace is non-nullable and falls back to
 * FACTORY, so an unset value cannot be told apart from a stored FACTORY. PredefinedType is
 * nullable and gives null for anything unrecognised.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcFurnitureType : IfcFurnishingElementType
	{
		public IfcAssemblyPlaceEnum AssemblyPlace
		{
			get
			{
				object value = Attributes["AssemblyPlace"];
				if(value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcAssemblyPlaceEnum), (string)value))
					return (IfcAssemblyPlaceEnum)Enum.Parse(typeof(IfcAssemblyPlaceEnum), (string)value);
				if(value is IfcAssemblyPlaceEnum)
					return (IfcAssemblyPlaceEnum)value;
				return IfcAssemblyPlaceEnum.FACTORY;
				
			}
			set { SetAttribute("AssemblyPlace", value); }
		}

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
