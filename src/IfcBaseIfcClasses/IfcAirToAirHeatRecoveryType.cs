using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// A type of an air-to-air heat recovery element defines common properties that are shared by all occurrences of that air-to-air heat recovery type.
	/// </summary>
	/// <remarks>
	///  IfcAirToAirHeatRecoveryType is composed of strongly typed attribute and predefined generic type as defined in the enumeration of IfcAirToAirHeatRecoveryTypeEnum.
	/// </remarks>
	public class IfcAirToAirHeatRecoveryType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// The IfcAirToAirHeatRecoveryTypeEnum value that can be set when the PredefinedType attribute is also set to .USERDEFINED.
		/// </summary>
		/// <value>
		/// FIXEDPLATECOUNTERFLOWEXCHANGER, FIXEDPLATECROSSFLOWEXCHANGER,FIXEDPLATEPARALLELFLOWEXCHANGER,ROTARYWHEEL,RUNAROUNDCOILLOOP,HEATPIPE,TWINTOWERENTHALPYRECOVERYLOOPS,THERMOSIPHONSEALEDTUBEHEATEXCHANGERS,THERMOSIPHONCOILTYPEHEATEXCHANGERS
		/// </value>
		public IfcAirToAirHeatRecoveryTypeEnum PredefinedType
		{
			// This property is non-nullable, so every unreadable stored value collapses to one
			// default member.
			get
			{
				var temp = this.Attributes["PredefinedType"];
				// Only exact, case-sensitive member names pass. Numeric strings are not treated as
				// underlying values.
				if (temp is string str && !string.IsNullOrEmpty(str) && Enum.IsDefined(typeof(IfcAirToAirHeatRecoveryTypeEnum), temp))
				{
					return (IfcAirToAirHeatRecoveryTypeEnum)Enum.Parse(typeof(IfcAirToAirHeatRecoveryTypeEnum), str);
				}
				if(temp is IfcAirToAirHeatRecoveryTypeEnum)
				{
					return (IfcAirToAirHeatRecoveryTypeEnum)temp;
				}
				// An unset attribute reads as FIXEDPLATECOUNTERFLOWEXCHANGER, the same as an
				// explicit choice of that member.
				return IfcAirToAirHeatRecoveryTypeEnum.FIXEDPLATECOUNTERFLOWEXCHANGER;
			}
			
			set
			{
				SetAttribute("PredefinedType", value); 
			}
		}
	}
}
