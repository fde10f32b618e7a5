using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// A part of the controlled air systems, provides the terminal equipment (for either air supply or return air with a provide true of air but in general terms without necessarily bringing the air into contact with the occupants.
	/// </summary>
	/// <remarks>
	///  Definition from IAI: A terminal element that provides an interface between the occupants and the controlled air.
	/// </remarks>
	public class IfcAirTerminal : IfcFlowTerminal
	{
		/// <summary>
		/// Identifies the predefined types of a air terminal element from which the type required may be set.
		/// </summary>
		/// <value>
		/// EXHAUSTAIRGRILLE,GRILLE,REGISTER, DIFFUSER,EYEBALLDIFFUSER,IRIS,LINEARGRILLE,NOZZLE,PERFORATEDPANEL,SLOTDIFFUSER,SWIRLDIFFUSER,USERDEFINED
		/// </value>
		public IfcAirTerminalTypeEnum? PredefinedType
		{
			// Only values the store holds as a defined member name or as the enum itself are
			// accepted; anything else reads as "not set".
			get
			{
				var temp = this.Attributes["PredefinedType"];
				// Enum.IsDefined with a string matches member names exactly and case-sensitively,
				// so a numeric string or different casing fails here and falls through to null.
				if (temp is string str && !string.IsNullOrEmpty(str) && Enum.IsDefined(typeof(IfcAirTerminalTypeEnum), temp))
				{
					return (IfcAirTerminalTypeEnum)Enum.Parse(typeof(IfcAirTerminalTypeEnum), str);
				}
				// The store can also hold the boxed enum directly, such as after a set through
				// this property, so that form is returned without parsing.
				if(temp is IfcAirTerminalTypeEnum)
				{
					return (IfcAirTerminalTypeEnum)temp;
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
