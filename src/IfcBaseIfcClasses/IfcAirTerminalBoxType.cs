using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// The predefined types of IfcAirTerminalBoxType.
	/// </summary>
	public class IfcAirTerminalBoxType : IfcFlowControllerType
	{
		/// <summary>
		/// Predefined generic types for an air terminal box that are specified in an enumeration. There may be a property set given specifically for the predefined types.
		/// </summary>
		/// <value>
		/// CONSTANTFLOW , SINGLEDUCT , VARIABLEFLOWPRESSUREDEPENDANT , VARIABLEFLOWPRESSUREINDEPENDANT , USERDEFINED , NOTDEFINED
		/// </value>
		/// <remarks>
		/// Presently, the allowable enumeration items are limited to those shown, subsequently additional items may be added without an IFC schema change.
		/// </remarks>
		public IfcAirTerminalBoxTypeEnum PredefinedType
		{
			// Unlike the occurrence class, this property is non-nullable, so an unset or
			// unrecognised value never surfaces as null.
			get
			{
				var temp = this.Attributes["PredefinedType"];
				// The name check runs before Enum.Parse, so Parse is never reached with an unknown
				// name and cannot throw here.
				if (temp is string str && !string.IsNullOrEmpty(str) && Enum.IsDefined(typeof(IfcAirTerminalBoxTypeEnum), temp))
				{
					return (IfcAirTerminalBoxTypeEnum)Enum.Parse(typeof(IfcAirTerminalBoxTypeEnum), str);
				}
				if(temp is IfcAirTerminalBoxTypeEnum)
				{
					return (IfcAirTerminalBoxTypeEnum)temp;
				}
				// Missing, empty or unknown values all read as CONSTANTFLOW, so callers cannot
				// tell a stored CONSTANTFLOW from an unset one.
				return IfcAirTerminalBoxTypeEnum.CONSTANTFLOW;
			}
			
			set
			{
				SetAttribute("PredefinedType", value); 
			}
		}
	}
}
