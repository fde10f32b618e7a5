/*
 * Reads PredefinedType as a non-nullable enum. A stored enum value or a matching member name is
 * returned, and a null, empty or unrecognised value falls back to AIRPARTICLEFILTER.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcFilterType : IfcFlowTreatmentDeviceType
	{
		public IfcFilterTypeEnum PredefinedType
		{
			get
			{
				object value = Attributes["PredefinedType"];
				if(value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcFilterTypeEnum), (string)value))
					return (IfcFilterTypeEnum)Enum.Parse(typeof(IfcFilterTypeEnum), (string)value);
				if(value is IfcFilterTypeEnum)
					return (IfcFilterTypeEnum)value;
				return IfcFilterTypeEnum.AIRPARTICLEFILTER;
				
			}
			set { SetAttribute("PredefinedType", value); }
		}
	}
}
