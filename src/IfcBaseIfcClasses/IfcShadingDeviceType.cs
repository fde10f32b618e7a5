/*
 * Adds a required shading device type, kept in the Attributes map, to a built element type.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Runtime.Serialization;
	using System.Reflection;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcShadingDeviceType
	/// </summary>
	public partial class IfcShadingDeviceType : IfcBuiltElementType
	{
		[DataMember(Order = 0)]
		public IfcShadingDeviceTypeEnum PredefinedType
		{
			get
			{
				object val = this.Attributes["PredefinedType"];
				// String values are checked against the enum names before parsing, so an undefined
				// name never reaches Enum.Parse and never throws.
				if (val is string && !string.IsNullOrEmpty((string) val) && Enum.IsDefined(typeof(IfcShadingDeviceTypeEnum), val))
					return (IfcShadingDeviceTypeEnum) Enum.Parse(typeof(IfcShadingDeviceTypeEnum), (string)val);
				if (val is IfcShadingDeviceTypeEnum)
					return (IfcShadingDeviceTypeEnum) val;
				// Because the property is not nullable, a missing or unrecognised value comes back
				// as AWNING instead of null.
				return IfcShadingDeviceTypeEnum.AWNING; //an invalid value, but an output should always have value present
				}
			set
			{
				this.SetAttribute<IfcShadingDeviceTypeEnum>("PredefinedType", value);
			}
		}

		public IfcShadingDeviceType() {}
	}
}
