using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// The IfcAirTerminalBox, is used to control the distribution of air (and ventilation) in HVAC systems. It may be combined with a damper, a heat exchanger, a humidifier, a noise attenuator or a variety of other components. The IfcAirTerminalBox represents the source of air (or its exhaust) that may also have integral control capability.
	/// </summary>
	public class IfcAirTerminalBox : IfcFlowController
	{
		/// <summary>
		/// Predefined generic types for an air terminal box that are specified in an enumeration. There may be a property set given specifically for the predefined types.
		/// </summary>
		/// <value>
		/// CONSTANTFLOW, SINGLEDUCT VARIABLEFLOWPRESSUREDEPENDANT.VARIABLEFLOWPRESSUREINDEPENDANT,USERDEFINED.NOTDEFINED
		/// </value>
		/// <remarks>
		/// Presently, the allowable PredefinedType values are limited to those shown, subsequently additional values may be added without and IFC schema change.
		/// </remarks>
		public IfcAirTerminalBoxTypeEnum? PredefinedType
		{
			// Same lookup order as the other predefined-type getters: a defined name string, then
			// the boxed enum, otherwise null.
			get
			{
				var temp = this.Attributes["PredefinedType"];
				// A string must match a member name exactly, case included. A numeric string such
				// as "1" is not a name, so it reads as null instead of being parsed as a value.
				if (temp is string str && !string.IsNullOrEmpty(str) && Enum.IsDefined(typeof(IfcAirTerminalBoxTypeEnum), temp))
				{
					return (IfcAirTerminalBoxTypeEnum)Enum.Parse(typeof(IfcAirTerminalBoxTypeEnum), str);
				}
				// This covers a value stored as the enum itself rather than as its name.
				if(temp is IfcAirTerminalBoxTypeEnum)
				{
					return (IfcAirTerminalBoxTypeEnum)temp;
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
