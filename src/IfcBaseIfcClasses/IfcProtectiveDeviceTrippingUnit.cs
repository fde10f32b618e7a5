using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcProtectiveDeviceTrippingUnit
	/// </summary>
	public class IfcProtectiveDeviceTrippingUnit : IfcDistributionControlElement
	{
		#region Accessors

		/// <summary>
		/// Predefined types of IfcProtectiveDeviceTrippingUnit.
		/// </summary>
		/// <remarks>
		/// From IFC release 4 onwards, this attribute has been moved up from ProtectiveDeviceTrippingUnitTypeEnum to ProtectiveDeviceTrippingUnitEnum, as all instances of protective device tripping unit type shall assign their Enumeration value to the instance of a protective device tripping unit type.
		/// </remarks>
		public IfcProtectiveDeviceTrippingUnitTypeEnum? PredefinedType
		{
			get
			{
				// The stored value can be a string name or a boxed enum, depending on whether it
				// came from a row or the setter.
				object val = this.Attributes["PredefinedType"];
				// Enum.IsDefined checks the exact name, so a differently cased stored value yields
				// null.
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcProtectiveDeviceTrippingUnitTypeEnum), val))
					return (IfcProtectiveDeviceTrippingUnitTypeEnum)Enum.Parse(typeof(IfcProtectiveDeviceTrippingUnitTypeEnum),(string)val);
				else if (val is IfcProtectiveDeviceTrippingUnitTypeEnum)
					return (IfcProtectiveDeviceTrippingUnitTypeEnum)val;
				// On an occurrence, null signals that the type object's value should be consulted.
				return null;
			}
			set
			{
				this.SetAttribute<IfcProtectiveDeviceTrippingUnitTypeEnum?>("PredefinedType", value);
			}
		}

		#endregion
	}
}
