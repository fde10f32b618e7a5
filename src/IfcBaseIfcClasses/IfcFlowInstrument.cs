/*
 * Exposes the instrument's PredefinedType as a nullable enum. The getter parses an exactly
 * matching member name or returns a stored enum value as it is, and otherwise returns null.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcFlowInstrument : IfcDistributionControlElement
	{
		public IfcFlowInstrumentTypeEnum? PredefinedType
		{
			get
			{
				object value = Attributes["PredefinedType"];
				if(value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcFlowInstrumentTypeEnum), (string)value))
					return (IfcFlowInstrumentTypeEnum)Enum.Parse(typeof(IfcFlowInstrumentTypeEnum), (string)value);
				if(value is IfcFlowInstrumentTypeEnum)
					return (IfcFlowInstrumentTypeEnum)value;
				return null;
				
			}
			set { SetAttribute("PredefinedType", value); }
		}
	}
}
