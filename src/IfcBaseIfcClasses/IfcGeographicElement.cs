/*
 * Exposes the element's PredefinedType as a nullable enum. A stored enum value or an exactly
 * matching member name is returned, and any other value gives null.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcGeographicElement : IfcElement
	{
		public IfcGeographicElementTypeEnum? PredefinedType
		{
			get
			{
				object value = Attributes["PredefinedType"];
				if(value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcGeographicElementTypeEnum), (string)value))
					return (IfcGeographicElementTypeEnum)Enum.Parse(typeof(IfcGeographicElementTypeEnum), (string)value);
				if(value is IfcGeographicElementTypeEnum)
					return (IfcGeographicElementTypeEnum)value;
				return null;
				
			}
			set { SetAttribute("PredefinedType", value); }
		}
	}
}
