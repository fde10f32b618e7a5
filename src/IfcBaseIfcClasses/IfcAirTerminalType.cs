using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// The type of an air terminal defines common properties that are shared by all occurrences of that air terminal type.
	/// </summary>
	/// <remarks>
	///  IfcAirTerminalType is composed of strongly typed attribute and predefined generic type as defined in the enumeration of IfcAirTerminalTypeEnum.
	/// </remarks>
	public class IfcAirTerminalType : IfcFlowTerminalType
	{
		/// <summary>
		/// The IfcAirTerminalTypeEnum value that can be set when the PredefinedType attribute is also set to .USERDEFINED.
		/// </summary>
		/// <value>
		/// REGISTER , DIFFUSER, GRILLE, LOUVRE
		/// </value>
		public IfcAirTerminalTypeEnum PredefinedType
		{
			// The getter is non-nullable: a missing or unknown stored value reads as the fixed
			// fallback below.
			get
			{
				var temp = this.Attributes["PredefinedType"];
				// This matches member names exactly and case-sensitively. A lowercase or numeric
				// string fails and takes the fallback.
				if (temp is string str && !string.IsNullOrEmpty(str) && Enum.IsDefined(typeof(IfcAirTerminalTypeEnum), temp))
				{
					return (IfcAirTerminalTypeEnum)Enum.Parse(typeof(IfcAirTerminalTypeEnum), str);
				}
				if(temp is IfcAirTerminalTypeEnum)
				{
					return (IfcAirTerminalTypeEnum)temp;
				}
				// An unset value is indistinguishable from a stored DIFFUSER.
				return IfcAirTerminalTypeEnum.DIFFUSER;
			}
			
			set
			{
				SetAttribute("PredefinedType", value); 
			}
		}
	}
}
