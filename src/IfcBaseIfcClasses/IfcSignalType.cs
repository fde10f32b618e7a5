/*
 * Adds a required signal type, held in the Attributes map, to a flow terminal type.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Runtime.Serialization;
	using System.Reflection;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcSignalType
	/// </summary>
	public partial class IfcSignalType : IfcFlowTerminalType
	{
		[DataMember(Order = 0)]
		public IfcSignalTypeEnum PredefinedType
		{
			get
			{
				// Checking IsDefined before Enum.Parse means that an undefined string falls
				// through to the default value instead of throwing.
				object val = this.Attributes["PredefinedType"];
				if (val is string && !string.IsNullOrEmpty((string) val) && Enum.IsDefined(typeof(IfcSignalTypeEnum), val))
					return (IfcSignalTypeEnum) Enum.Parse(typeof(IfcSignalTypeEnum), (string)val);
				if (val is IfcSignalTypeEnum)
					return (IfcSignalTypeEnum) val;
				// Gives AUDIO when nothing usable is stored, since this property cannot be null.
				return IfcSignalTypeEnum.AUDIO; //an invalid value, but an output should always have value present
				}
			set
			{
				this.SetAttribute<IfcSignalTypeEnum>("PredefinedType", value);
			}
		}

		public IfcSignalType() {}
	}
}
