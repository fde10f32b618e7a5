using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcRamp
	/// </summary>
	public class IfcRamp : IfcBuiltElement
	{
		#region Accessors

		/// <summary>
		/// Identifies the predefined types of a ramp element from which the type required may be set.
		/// </summary>
		public IfcRampTypeEnum? PredefinedType
		{
			get
			{
				// Accepts a string name or a boxed enum value.
				object val = this.Attributes["PredefinedType"];
				// Case-sensitive name match; unknown strings yield null.
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcRampTypeEnum), val))
					return (IfcRampTypeEnum)Enum.Parse(typeof(IfcRampTypeEnum),(string)val);
				else if (val is IfcRampTypeEnum)
					return (IfcRampTypeEnum)val;
				return null;
			}
			set
			{
				this.SetAttribute<IfcRampTypeEnum?>("PredefinedType", value);
			}
		}

		#endregion
	}
}
