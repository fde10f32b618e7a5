/*
 * Exposes a navigation element type's predefined type, read from and written to the attribute map
 * under PredefinedType.
 */
namespace Ifc.Base.IfcClasses
{
	using System;

	public class IfcNavigationElementType : IfcBuiltElementType
	{
		public IfcNavigationElementTypeEnum PredefinedType
		{
			get
			{
				object aux = Attributes["PredefinedType"];
				// This getter never returns null: an unmatched string, null or any other stored
				// value falls back to BEACON.
				if (aux is string && !string.IsNullOrEmpty(aux as string) && Enum.IsDefined(typeof(IfcNavigationElementTypeEnum), aux)) return (IfcNavigationElementTypeEnum)Enum.Parse(typeof(IfcNavigationElementTypeEnum), aux as string);
				if (aux is IfcNavigationElementTypeEnum) return (IfcNavigationElementTypeEnum)aux;
				else return IfcNavigationElementTypeEnum.BEACON;
			}
			set
			{
				SetAttribute<IfcNavigationElementTypeEnum>("PredefinedType", value);
			}
		}
	}
}
