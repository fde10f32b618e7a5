/*
 * Maps a filter's PredefinedType attribute to a nullable enum. It accepts either a stored enum
 * value or an exactly matching member name string, and gives null for anything else.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcFilter : IfcFlowTreatmentDevice
	{
		public IfcFilterTypeEnum? PredefinedType
		{
			get
			{
				object value = Attributes["PredefinedType"];
				if(value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcFilterTypeEnum), (string)value))
					return (IfcFilterTypeEnum)Enum.Parse(typeof(IfcFilterTypeEnum), (string)value);
				if(value is IfcFilterTypeEnum)
					return (IfcFilterTypeEnum)value;
				return null;
				
			}
			set { SetAttribute("PredefinedType", value); }
		}
	}
}
