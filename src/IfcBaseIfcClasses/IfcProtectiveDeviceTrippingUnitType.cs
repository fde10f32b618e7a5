/*
 * Exposes the tripping unit type's PredefinedType as a non-nullable enum read from the loosely
 * typed Attributes store, accepting either a stored member name string or an enum value.
 */
using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcProtectiveDeviceTrippingUnitType
	/// </summary>
	public class IfcProtectiveDeviceTrippingUnitType : IfcDistributionControlElementType
	{
		#region Accessors

		/// <summary>
		/// Enumeration defining the predefined types of the occurrence of an IfcProtectiveDeviceTrippingUnit.
		/// </summary>
		public IfcProtectiveDeviceTrippingUnitTypeEnum PredefinedType
		{
			get
			{
				object val = this.Attributes["PredefinedType"];
				// Enum.IsDefined with a string matches member names exactly, so a lowercase or
				// unknown name skips parsing.
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcProtectiveDeviceTrippingUnitTypeEnum), val))
					return (IfcProtectiveDeviceTrippingUnitTypeEnum)Enum.Parse(typeof(IfcProtectiveDeviceTrippingUnitTypeEnum),(string)val);
				else if (val is IfcProtectiveDeviceTrippingUnitTypeEnum)
					return (IfcProtectiveDeviceTrippingUnitTypeEnum)val;
				// Null, empty or unrecognised values read as ELECTROMAGNETIC rather than null.
				return IfcProtectiveDeviceTrippingUnitTypeEnum.ELECTROMAGNETIC;
			}
			set
			{
				this.SetAttribute<IfcProtectiveDeviceTrippingUnitTypeEnum>("PredefinedType", value);
			}
		}

		#endregion
	}
}
