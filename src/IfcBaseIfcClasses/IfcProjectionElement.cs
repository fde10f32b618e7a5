/*
 * Projection feature element whose only own member is an optional predefined type. The type is
 * read from either a matching enum-name string or a stored enum value, and is null otherwise.
 */
using System;

namespace Ifc.Base.IfcClasses {
	public class IfcProjectionElement : IfcFeatureElementAddition // ENTITY
	{
		public IfcProjectionElementTypeEnum? PredefinedType
		{
			get
			{
				object value = Attributes["PredefinedType"];
				if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcProjectionElementTypeEnum), value))
					return (IfcProjectionElementTypeEnum)Enum.Parse(typeof(IfcProjectionElementTypeEnum), (string)value);
				if (value is IfcProjectionElementTypeEnum)
					return (IfcProjectionElementTypeEnum)value;
				return null;
			}
			set => SetAttribute("PredefinedType", value);
		}
	}
}
