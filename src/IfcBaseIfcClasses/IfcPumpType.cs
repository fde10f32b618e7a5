using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcPumpType
	/// </summary>
	public class IfcPumpType : IfcFlowMovingDeviceType
	{
		#region Accessors

		/// <summary>
		/// Predefined types of the occurrence of an IfcPump.
		/// </summary>
		public IfcPumpTypeEnum PredefinedType
		{
			get
			{
				// Accepts either a string name or a boxed enum value.
				object val = this.Attributes["PredefinedType"];
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcPumpTypeEnum), val))
					return (IfcPumpTypeEnum)Enum.Parse(typeof(IfcPumpTypeEnum),(string)val);
				else if (val is IfcPumpTypeEnum)
					return (IfcPumpTypeEnum)val;
				// Fallback when unset or unparsable, since this property cannot be null.
				return IfcPumpTypeEnum.CIRCULATOR;
			}
			set
			{
				this.SetAttribute<IfcPumpTypeEnum>("PredefinedType", value);
			}
		}

		#endregion
	}
}
