/*
 * Adds an optional shading device type, stored in the Attributes map, to a built element.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Runtime.Serialization;
	using System.Reflection;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcShadingDevice
	/// </summary>
	public partial class IfcShadingDevice : IfcBuiltElement
	{
		[DataMember(Order = 0)]
		public Nullable<IfcShadingDeviceTypeEnum> PredefinedType
		{
			get
			{
				// A string is accepted only when it is non-empty and names a defined
				// IfcShadingDeviceTypeEnum member. A stored enum is returned as it is, and any
				// other value returns null.
				object val = this.Attributes["PredefinedType"];
				if (val is string && !string.IsNullOrEmpty((string) val) && Enum.IsDefined(typeof(IfcShadingDeviceTypeEnum), val))
					return (IfcShadingDeviceTypeEnum) Enum.Parse(typeof(IfcShadingDeviceTypeEnum), (string)val);
				if (val is IfcShadingDeviceTypeEnum)
					return (IfcShadingDeviceTypeEnum) val;
				return (Nullable<IfcShadingDeviceTypeEnum>) null;
			}
			set
			{
				this.SetAttribute<Nullable<IfcShadingDeviceTypeEnum>>("PredefinedType", value);
			}
		}

		public IfcShadingDevice() {}
	}
}
