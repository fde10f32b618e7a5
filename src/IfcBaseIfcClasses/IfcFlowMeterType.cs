/*
 * Reads PredefinedType as a non-nullable enum. A stored enum value or exactly matching name is
 * returned, and a null, empty or unrecognised value becomes ENERGYMETER.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcFlowMeterType : IfcFlowControllerType
	{
		public IfcFlowMeterTypeEnum PredefinedType
		{
			get
			{
				object value = Attributes["PredefinedType"];
				if(value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcFlowMeterTypeEnum), (string)value))
					return (IfcFlowMeterTypeEnum)Enum.Parse(typeof(IfcFlowMeterTypeEnum), (string)value);
				if(value is IfcFlowMeterTypeEnum)
					return (IfcFlowMeterTypeEnum)value;
				return IfcFlowMeterTypeEnum.ENERGYMETER;
				
			}
			set { SetAttribute("PredefinedType", value); }
		}
	}
}
