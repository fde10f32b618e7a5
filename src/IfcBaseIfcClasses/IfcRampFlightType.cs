/*
 * Exposes the ramp flight type's PredefinedType, parsing a stored member name or passing through
 * an enum value from the Attributes store.
 */
using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcRampFlightType
	/// </summary>
	public class IfcRampFlightType : IfcBuiltElementType
	{
		#region Accessors

		/// <summary>
		/// Predefined types of ramp flight type.
		/// </summary>
		public IfcRampFlightTypeEnum PredefinedType
		{
			get
			{
				object val = this.Attributes["PredefinedType"];
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcRampFlightTypeEnum), val))
					return (IfcRampFlightTypeEnum)Enum.Parse(typeof(IfcRampFlightTypeEnum),(string)val);
				else if (val is IfcRampFlightTypeEnum)
					return (IfcRampFlightTypeEnum)val;
				// Unset or unrecognised values read as SPIRAL; values written through the setter
				// are enum values, which the second branch returns directly.
				return IfcRampFlightTypeEnum.SPIRAL;
			}
			set
			{
				this.SetAttribute<IfcRampFlightTypeEnum>("PredefinedType", value);
			}
		}

		#endregion
	}
}
