/*
 * Reads PredefinedType as a non-nullable enum. A stored enum value or an exactly matching name is
 * returned, and a null, empty or unrecognised value falls back to CAISSON_FOUNDATION.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcFootingType : IfcBuiltElementType
	{
		public IfcFootingTypeEnum PredefinedType
		{
			get
			{
				object value = Attributes["PredefinedType"];
				if(value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcFootingTypeEnum), (string)value))
					return (IfcFootingTypeEnum)Enum.Parse(typeof(IfcFootingTypeEnum), (string)value);
				if(value is IfcFootingTypeEnum)
					return (IfcFootingTypeEnum)value;
				return IfcFootingTypeEnum.CAISSON_FOUNDATION;
				
			}
			set { SetAttribute("PredefinedType", value); }
		}
	}
}
