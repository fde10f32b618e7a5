/*
 * Furniture element type with an optional PredefinedType that is kept in the attribute store and
 * exposed as a nullable enum.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcSystemFurnitureElementType : IfcFurnishingElementType
	{
		public  IfcSystemFurnitureElementTypeEnum? PredefinedType
		{
			get
			{
				object val = Attributes["PredefinedType"];
				// A numeric string fails the name check and returns null; only a boxed enum value
				// skips parsing.
				if (val is System.String && !string.IsNullOrEmpty((string)val) && System.Enum.IsDefined(typeof(IfcSystemFurnitureElementTypeEnum), val))
					return (IfcSystemFurnitureElementTypeEnum?)System.Enum.Parse(typeof(IfcSystemFurnitureElementTypeEnum), (string)val);
				else if (val is IfcSystemFurnitureElementTypeEnum)
					return (IfcSystemFurnitureElementTypeEnum?)val;
				else
					return null;
			}
			set
			{
				SetAttribute("PredefinedType", value);
			}
		}
	}
}
