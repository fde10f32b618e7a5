/*
 * Maps the meter's PredefinedType attribute to a nullable enum. Either an exactly matching name
 * string or an enum value is accepted, and anything else gives null.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcFlowMeter : IfcFlowController
	{
		public IfcFlowMeterTypeEnum? PredefinedType
		{
			get
			{
				object value = Attributes["PredefinedType"];
				if(value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcFlowMeterTypeEnum), (string)value))
					return (IfcFlowMeterTypeEnum)Enum.Parse(typeof(IfcFlowMeterTypeEnum), (string)value);
				if(value is IfcFlowMeterTypeEnum)
					return (IfcFlowMeterTypeEnum)value;
				return null;
				
			}
			set { SetAttribute("PredefinedType", value); }
		}
	}
}
