/*
 * Exposes an occupant's optional predefined type through the shared PredefinedType attribute
 * entry.
 */
namespace Ifc.Base.IfcClasses
{
	using System;

	public class IfcOccupant : IfcActor
	{
		public IfcOccupantTypeEnum? PredefinedType
		{
			get
			{
				object aux = Attributes["PredefinedType"];
				// Strings are parsed only when they exactly name a defined member; anything else
				// gives null.
				if (aux is string && !string.IsNullOrEmpty(aux as string) && Enum.IsDefined(typeof(IfcOccupantTypeEnum), aux)) return (IfcOccupantTypeEnum)Enum.Parse(typeof(IfcOccupantTypeEnum), aux as string);
				if (aux is IfcOccupantTypeEnum) return (IfcOccupantTypeEnum?)aux;
				else return null;
			}
			set
			{
				SetAttribute<IfcOccupantTypeEnum?>("PredefinedType", value);
			}
		}
	}
}
