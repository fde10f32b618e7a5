using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcProtectiveDevice
	/// </summary>
	public class IfcProtectiveDevice : IfcFlowController
	{
		#region Accessors

		/// <summary>
		/// Predefined types of Protective/Cut-out Device.
		/// </summary>
		/// <remarks>
		/// From IFC release 4 onwards, this attribute has been moved up from ProtectiveDeviceTypeEnum to ProtectiveDevice, as all instances of protective device type shall assign their Enumeration value to the instance of a protective device type.
		/// </remarks>
		public IfcProtectiveDeviceTypeEnum? PredefinedType
		{
			get
			{
				// The raw value can be a name string from the database or an enum boxed by the
				// setter.
				object val = this.Attributes["PredefinedType"];
				// Unrecognised or wrongly cased names are not parsed. They fall through to null.
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcProtectiveDeviceTypeEnum), val))
					return (IfcProtectiveDeviceTypeEnum)Enum.Parse(typeof(IfcProtectiveDeviceTypeEnum),(string)val);
				else if (val is IfcProtectiveDeviceTypeEnum)
					return (IfcProtectiveDeviceTypeEnum)val;
				// Null means unset, empty or unrecognised; these cases cannot be told apart.
				return null;
			}
			set
			{
				this.SetAttribute<IfcProtectiveDeviceTypeEnum?>("PredefinedType", value);
			}
		}

		#endregion
	}
}
