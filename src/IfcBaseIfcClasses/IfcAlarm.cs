using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// A device that produces a signal that is intended to attract attention to a fire, illness, security or potentially dangerous situation that is taking place close to the device.
	/// </summary>
	/// <remarks>
	///  Definition from IAI: A device that produces an alarm to bring attention to a situation that is taking place in the building.
	/// </remarks>
	public class IfcAlarm : IfcDistributionControlElement
	{
		/// <summary>
		/// Identifies the predefined types of a person and ... element from which the type required may be set.
		/// </summary>
		/// <value>
		/// BELL, BREAKGLASSBUTTON, LIGHT, MANUALPULLBOX, SIREN, WHISTLE, USERDEFINED,NOTDEFINED
		/// </value>
		/// <remarks>
		/// Predefined generic types for alarm that are specified in an enumeration. There may be a property set given specifically for the predefined types.
		/// The IfcAlarmType for detection devices: FIRE-GASLEAK.
		/// </remarks>
		public IfcAlarmTypeEnum? PredefinedType
		{
			// The getter reads a name string or a boxed enum. An absent, empty or unrecognised
			// value returns null rather than throwing.
			get
			{
				var temp = this.Attributes["PredefinedType"];
				// The check is by exact member name. "bell" or "0" would not match and yields
				// null.
				if (temp is string str && !string.IsNullOrEmpty(str) && Enum.IsDefined(typeof(IfcAlarmTypeEnum), temp))
				{
					return (IfcAlarmTypeEnum)Enum.Parse(typeof(IfcAlarmTypeEnum), str);
				}
				// This accepts a value already stored in enum form.
				if(temp is IfcAlarmTypeEnum)
				{
					return (IfcAlarmTypeEnum)temp;
				}
				return null;
			}
			
			set
			{
				SetAttribute("PredefinedType", value); 
			}
		}
	}
}
