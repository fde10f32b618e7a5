/*
 * Exposes two attributes from the Attributes table: an untyped LagValue and a DurationType enum.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcLagTime : IfcSchedulingTime
	{
		#region Explicit attribute properties
		public object /*IfcTimeOrRatioSelect as MaxLib control*/ LagValue
		{
		  // Returned exactly as stored, with no conversion, so the caller gets whatever runtime
		  // type the stored object has.
		  get { return Attributes["LagValue"]; }
		  set { this.SetAttribute<object>(/*IfcTimeOrRatioSelect as MaxLib control*/"LagValue", value); }
		}
		public IfcTaskDurationEnum /*IfcTaskDurationEnum*/ DurationType
		{
		  // Null, an empty or unknown name, or any other type reads as ELAPSEDTIME, so an unset
		  // value matches an explicit ELAPSEDTIME.
		  get { object t = Attributes["DurationType"]; if (t is string && !string.IsNullOrEmpty((string)t) && Enum.IsDefined(typeof(IfcTaskDurationEnum), t))  return (IfcTaskDurationEnum)Enum.Parse(typeof(IfcTaskDurationEnum), (string)t); if (t is IfcTaskDurationEnum)  return (IfcTaskDurationEnum)t; else return IfcTaskDurationEnum.ELAPSEDTIME; }
		  set { this.SetAttribute<IfcTaskDurationEnum>(/*IfcTaskDurationEnum*/"DurationType", value); }
		}
		#endregion
		#region Methods
		#endregion
	}
}
