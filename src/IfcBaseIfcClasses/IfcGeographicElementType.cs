/*
 * Reads PredefinedType as a non-nullable enum, so a null, empty or unrecognised stored value reads
 * back as SOIL_BORING_POINT instead of signalling that it is unset.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcGeographicElementType : IfcElementType
	{
		public IfcGeographicElementTypeEnum PredefinedType
		{
			get
			{
				object value = Attributes["PredefinedType"];
				if(value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcGeographicElementTypeEnum), (string)value))
					return (IfcGeographicElementTypeEnum)Enum.Parse(typeof(IfcGeographicElementTypeEnum), (string)value);
				if(value is IfcGeographicElementTypeEnum)
					return (IfcGeographicElementTypeEnum)value;
				return IfcGeographicElementTypeEnum.SOIL_BORING_POINT;
				
			}
			set { SetAttribute("PredefinedType", value); }
		}
	}
}
