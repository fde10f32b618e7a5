using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcRampFlight
	/// </summary>
	public class IfcRampFlight : IfcBuiltElement
	{
		#region Accessors

		/// <summary>
		/// Identifies the predefined types of a 
		/// ramp flight element from which the type required may be set.
		/// </summary>
		/// <remarks>
		/// From IFC release 4 onwards, this attribute has been moved up from RampFlightTypeEnum to RampFlightEnum, as all instances of ramp flight type shall assign their Enumeration value to the instance of a IfcRampFlightType.
		/// </remarks>
		public IfcRampFlightTypeEnum? PredefinedType
		{
			get
			{
				// The value may be a string name from a row or a boxed enum from the setter.
				object val = this.Attributes["PredefinedType"];
				// A string that is not an exact enum name falls through to null rather than
				// throwing.
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcRampFlightTypeEnum), val))
					return (IfcRampFlightTypeEnum)Enum.Parse(typeof(IfcRampFlightTypeEnum),(string)val);
				else if (val is IfcRampFlightTypeEnum)
					return (IfcRampFlightTypeEnum)val;
				// Null covers unset, empty and unrecognised values.
				return null;
			}
			set
			{
				this.SetAttribute<IfcRampFlightTypeEnum?>("PredefinedType", value);
			}
		}

		#endregion
	}
}
