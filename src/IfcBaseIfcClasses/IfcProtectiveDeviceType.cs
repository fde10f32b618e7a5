/*
 * Reads and writes the protective device type's PredefinedType, turning a stored name string or
 * enum value back into the enum and never returning null.
 */
using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcProtectiveDeviceType
	/// </summary>
	public class IfcProtectiveDeviceType : IfcFlowControllerType
	{
		#region Accessors

		/// <summary>
		/// Predefined types of protective device type.
		/// </summary>
		public IfcProtectiveDeviceTypeEnum PredefinedType
		{
			get
			{
				object val = this.Attributes["PredefinedType"];
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcProtectiveDeviceTypeEnum), val))
					return (IfcProtectiveDeviceTypeEnum)Enum.Parse(typeof(IfcProtectiveDeviceTypeEnum),(string)val);
				else if (val is IfcProtectiveDeviceTypeEnum)
					return (IfcProtectiveDeviceTypeEnum)val;
				// Anything not matched above, such as null or a misspelt name, reads as
				// ANTI_ARCING_DEVICE, so an unset value looks like that member.
				return IfcProtectiveDeviceTypeEnum.ANTI_ARCING_DEVICE;
			}
			set
			{
				this.SetAttribute<IfcProtectiveDeviceTypeEnum>("PredefinedType", value);
			}
		}

		#endregion
	}
}
