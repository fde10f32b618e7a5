using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// The type of an alarm defines common properties that are shared by all occurrences of that alarm type.
	/// </summary>
	/// <remarks>
	///  IfcAlarmType is composed of a strongly typed attribute as defined by the subtypes and a predefined generic type as defined in the enumeration of IfcAlarmTypeEnum. Therefore IfcAlarmType may be instantiated or subtyped. Subtyping is required when there is a difference in the property set.
	/// </remarks>
	public class IfcAlarmType : IfcDistributionControlElementType
	{
		/// <summary>
		/// The IfcAlarmTypeEnum value that can be set when the PredefinedType attribute is also set to .USERDEFINED.
		/// </summary>
		/// <value>
		/// BELL, BREAKGLASSBUTTON, LIGHT, MANUALPULLBOX, SIREN, WHISTLE, USERDEFINED, NOTDEFINED
		/// </value>
		public IfcAlarmTypeEnum PredefinedType
		{
			// The getter is non-nullable: unset or unrecognised stored values are reported as
			// BELL.
			get
			{
				var temp = this.Attributes["PredefinedType"];
				// Exact, case-sensitive name match guards the Parse call below, so it cannot
				// throw.
				if (temp is string str && !string.IsNullOrEmpty(str) && Enum.IsDefined(typeof(IfcAlarmTypeEnum), temp))
				{
					return (IfcAlarmTypeEnum)Enum.Parse(typeof(IfcAlarmTypeEnum), str);
				}
				if(temp is IfcAlarmTypeEnum)
				{
					return (IfcAlarmTypeEnum)temp;
				}
				// Callers cannot distinguish an unset type from a stored BELL.
				return IfcAlarmTypeEnum.BELL;
			}
			
			set
			{
				SetAttribute("PredefinedType", value); 
			}
		}
	}
}
