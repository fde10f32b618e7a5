/*
 * Adds a required sensor type, kept in the Attributes map, to a distribution control element type.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Runtime.Serialization;
	using System.Reflection;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcSensorType
	/// </summary>
	public partial class IfcSensorType : IfcDistributionControlElementType
	{
		[DataMember(Order = 0)]
		public IfcSensorTypeEnum PredefinedType
		{
			get
			{
				object val = this.Attributes["PredefinedType"];
				if (val is string && !string.IsNullOrEmpty((string) val) && Enum.IsDefined(typeof(IfcSensorTypeEnum), val))
					return (IfcSensorTypeEnum) Enum.Parse(typeof(IfcSensorTypeEnum), (string)val);
				if (val is IfcSensorTypeEnum)
					return (IfcSensorTypeEnum) val;
				// Unlike IfcSensor, this property is not nullable, so a missing, empty or
				// unrecognised value reads back as CO2SENSOR.
				return IfcSensorTypeEnum.CO2SENSOR; //an invalid value, but an output should always have value present
				}
			set
			{
				this.SetAttribute<IfcSensorTypeEnum>("PredefinedType", value);
			}
		}

		public IfcSensorType() {}
	}
}
