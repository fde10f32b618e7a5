/*
 * Maps a footing's PredefinedType attribute to a nullable enum. A stored enum value or exactly
 * matching name is returned, and anything else yields null.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcFooting : IfcBuiltElement
	{
		public IfcFootingTypeEnum? PredefinedType
		{
			get
			{
				object value = Attributes["PredefinedType"];
				if(value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcFootingTypeEnum), (string)value))
					return (IfcFootingTypeEnum)Enum.Parse(typeof(IfcFootingTypeEnum), (string)value);
				if(value is IfcFootingTypeEnum)
					return (IfcFootingTypeEnum)value;
				return null;
				
			}
			set { SetAttribute("PredefinedType", value); }
		}
	}
}
