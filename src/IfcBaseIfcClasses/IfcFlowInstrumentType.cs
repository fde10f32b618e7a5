/*
 * Reads the instrument type's PredefinedType as a non-nullable enum. A matching member name or
 * stored enum value is returned, and any null, empty or unrecognised value reads back as AMMETER.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcFlowInstrumentType : IfcDistributionControlElementType
	{
		public IfcFlowInstrumentTypeEnum PredefinedType
		{
			get
			{
				object value = Attributes["PredefinedType"];
				if(value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcFlowInstrumentTypeEnum), (string)value))
					return (IfcFlowInstrumentTypeEnum)Enum.Parse(typeof(IfcFlowInstrumentTypeEnum), (string)value);
				if(value is IfcFlowInstrumentTypeEnum)
					return (IfcFlowInstrumentTypeEnum)value;
				return IfcFlowInstrumentTypeEnum.AMMETER;
				
			}
			set { SetAttribute("PredefinedType", value); }
		}
	}
}
