/*
 * Adds a required sign type, stored in the Attributes map, to an element component type.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Runtime.Serialization;
	using System.Reflection;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcSignType
	/// </summary>
	public partial class IfcSignType : IfcElementComponentType
	{
		[DataMember(Order = 0)]
		public IfcSignTypeEnum PredefinedType
		{
			get
			{
				// Names must match an IfcSignTypeEnum member exactly, because Enum.IsDefined is
				// case-sensitive for strings.
				object val = this.Attributes["PredefinedType"];
				if (val is string && !string.IsNullOrEmpty((string) val) && Enum.IsDefined(typeof(IfcSignTypeEnum), val))
					return (IfcSignTypeEnum) Enum.Parse(typeof(IfcSignTypeEnum), (string)val);
				if (val is IfcSignTypeEnum)
					return (IfcSignTypeEnum) val;
				// The non-nullable property falls back to MARKER when the stored value is missing
				// or not recognised.
				return IfcSignTypeEnum.MARKER; //an invalid value, but an output should always have value present
				}
			set
			{
				this.SetAttribute<IfcSignTypeEnum>("PredefinedType", value);
			}
		}

		public IfcSignType() {}
	}
}
