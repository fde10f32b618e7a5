/*
 * Adds an optional sign type, kept in the Attributes map, to an element component.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Runtime.Serialization;
	using System.Reflection;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcSign
	/// </summary>
	public partial class IfcSign : IfcElementComponent
	{
		[DataMember(Order = 0)]
		public Nullable<IfcSignTypeEnum> PredefinedType
		{
			get
			{
				// Parses a defined member name given as a string, passes a stored enum through
				// unchanged, and returns null for anything else.
				object val = this.Attributes["PredefinedType"];
				if (val is string && !string.IsNullOrEmpty((string) val) && Enum.IsDefined(typeof(IfcSignTypeEnum), val))
					return (IfcSignTypeEnum) Enum.Parse(typeof(IfcSignTypeEnum), (string)val);
				if (val is IfcSignTypeEnum)
					return (IfcSignTypeEnum) val;
				return (Nullable<IfcSignTypeEnum>) null;
			}
			set
			{
				this.SetAttribute<Nullable<IfcSignTypeEnum>>("PredefinedType", value);
			}
		}

		public IfcSign() {}
	}
}
