using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcPump
	/// </summary>
	public class IfcPump : IfcFlowMovingDevice
	{
		#region Accessors

		/// <summary>
		/// Predefined types of pump type.
		/// </summary>
		/// <remarks>
		/// From IFC release 4 onwards, this attribute has been moved up from PumpTypeEnum to PumpEnum, as all instances of pump type shall assign their Enumeration value to the instance of a pump type.
		/// </remarks>
		public IfcPumpTypeEnum? PredefinedType
		{
			get
			{
				// The value may be a name string from the row or a boxed enum from the setter.
				object val = this.Attributes["PredefinedType"];
				// Only exactly matching names parse; any other string returns null instead of
				// throwing.
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcPumpTypeEnum), val))
					return (IfcPumpTypeEnum)Enum.Parse(typeof(IfcPumpTypeEnum),(string)val);
				else if (val is IfcPumpTypeEnum)
					return (IfcPumpTypeEnum)val;
				// Null covers unset, empty and unknown values alike.
				return null;
			}
			set
			{
				this.SetAttribute<IfcPumpTypeEnum?>("PredefinedType", value);
			}
		}

		#endregion
	}
}
