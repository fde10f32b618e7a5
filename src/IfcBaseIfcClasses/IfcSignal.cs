/*
 * Adds an optional signal type, held in the Attributes map, to a flow terminal.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Runtime.Serialization;
	using System.Reflection;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcSignal
	/// </summary>
	public partial class IfcSignal : IfcFlowTerminal
	{
		[DataMember(Order = 0)]
		public Nullable<IfcSignalTypeEnum> PredefinedType
		{
			get
			{
				// A string such as "AUDIO" is parsed only when it names a defined member. A boxed
				// enum is cast directly, and null, empty strings and other values give null.
				object val = this.Attributes["PredefinedType"];
				if (val is string && !string.IsNullOrEmpty((string) val) && Enum.IsDefined(typeof(IfcSignalTypeEnum), val))
					return (IfcSignalTypeEnum) Enum.Parse(typeof(IfcSignalTypeEnum), (string)val);
				if (val is IfcSignalTypeEnum)
					return (IfcSignalTypeEnum) val;
				return (Nullable<IfcSignalTypeEnum>) null;
			}
			set
			{
				this.SetAttribute<Nullable<IfcSignalTypeEnum>>("PredefinedType", value);
			}
		}

		public IfcSignal() {}
	}
}
