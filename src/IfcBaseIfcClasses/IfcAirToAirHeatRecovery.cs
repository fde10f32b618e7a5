using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// A device designed to recover energy from outside or waste air and utilize the energy (available through temperature) to reduce the amount of energy required to heat or uncool the supply air for an HVAC system.
	/// </summary>
	/// <remarks>
	///  Definition from IAI: A device designed to recover heat from waste air and utilize the heat to reduce the amount of heat energy required to heat ventilation air.
	/// </remarks>
	public class IfcAirToAirHeatRecovery : IfcEnergyConversionDevice
	{
		/// <summary>
		/// Identifies the predefined types of an localized air-to-air heat recovery element from which the type required may be set.
		/// </summary>
		/// <value>
		/// FIXEDPLATECOUNTERFLOWEXCHANGER, FIXEDPLATECROSSFLOWEXCHANGER,FIXEDPLATEPARALLELFLOWEXCHANGER,ROTARYWHEEL,RUNAROUNDCOILLOOP,HEATPIPE,TWINTOWERENTHALPYRECOVERYLOOPS,THERMOSIPHONSEALEDTUBEHEATEXCHANGERS,THERMOSIPHONCOILTYPEHEATEXCHANGERS, USERDEFINED.NOTDEFINED
		/// </value>
		public IfcAirToAirHeatRecoveryTypeEnum? PredefinedType
		{
			// The getter returns null when the attribute is absent, empty, an unknown name, or of
			// any other stored type.
			get
			{
				var temp = this.Attributes["PredefinedType"];
				// Enum.IsDefined on a string compares exact member names, so Enum.Parse below only
				// ever receives a valid name and cannot throw.
				if (temp is string str && !string.IsNullOrEmpty(str) && Enum.IsDefined(typeof(IfcAirToAirHeatRecoveryTypeEnum), temp))
				{
					return (IfcAirToAirHeatRecoveryTypeEnum)Enum.Parse(typeof(IfcAirToAirHeatRecoveryTypeEnum), str);
				}
				// This handles the boxed enum form the setter may have stored.
				if(temp is IfcAirToAirHeatRecoveryTypeEnum)
				{
					return (IfcAirToAirHeatRecoveryTypeEnum)temp;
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
