/*
 * Furniture element whose optional PredefinedType is read from the attribute store and accepts
 * either a stored member name or an enum value.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcSystemFurnitureElement : IfcFurnishingElement
	{
		public  IfcSystemFurnitureElementTypeEnum? PredefinedType
		{
			get
			{
				object val = Attributes["PredefinedType"];
				// Enum.IsDefined on a string compares exact member names, so a differently cased
				// name yields null.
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
