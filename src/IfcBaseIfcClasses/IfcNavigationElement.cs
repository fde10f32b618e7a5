/*
 * Exposes a navigation element's optional predefined type, kept in the shared attribute map under
 * the PredefinedType key.
 */
namespace Ifc.Base.IfcClasses
{
	using System;

	public class IfcNavigationElement : IfcBuiltElement
	{
		public IfcNavigationElementTypeEnum? PredefinedType
		{
			get
			{
				object aux = Attributes["PredefinedType"];
				// A stored string is parsed only if it exactly names a defined enum member; an
				// unmatched string, null or another value yields null.
				if (aux is string && !string.IsNullOrEmpty(aux as string) && Enum.IsDefined(typeof(IfcNavigationElementTypeEnum), aux)) return (IfcNavigationElementTypeEnum)Enum.Parse(typeof(IfcNavigationElementTypeEnum), aux as string);
				if (aux is IfcNavigationElementTypeEnum) return (IfcNavigationElementTypeEnum?)aux;
				else return null;
			}
			set
			{
				SetAttribute<IfcNavigationElementTypeEnum?>("PredefinedType", value);
			}
		}
	}
}
