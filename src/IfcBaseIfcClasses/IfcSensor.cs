/*
 * Adds an optional sensor type to a distribution control element, kept in the Attributes map.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Runtime.Serialization;
	using System.Reflection;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcSensor
	/// </summary>
	public partial class IfcSensor : IfcDistributionControlElement
	{
		[DataMember(Order = 0)]
		public Nullable<IfcSensorTypeEnum> PredefinedType
		{
			get
			{
				// A defined enum name stored as a string, such as "CO2SENSOR", is parsed. A stored
				// enum value is cast directly, and anything else, including an empty string, gives
				// null.
				object val = this.Attributes["PredefinedType"];
				if (val is string && !string.IsNullOrEmpty((string) val) && Enum.IsDefined(typeof(IfcSensorTypeEnum), val))
					return (IfcSensorTypeEnum) Enum.Parse(typeof(IfcSensorTypeEnum), (string)val);
				if (val is IfcSensorTypeEnum)
					return (IfcSensorTypeEnum) val;
				return (Nullable<IfcSensorTypeEnum>) null;
			}
			set
			{
				this.SetAttribute<Nullable<IfcSensorTypeEnum>>("PredefinedType", value);
			}
		}

		public IfcSensor() {}
	}
}
