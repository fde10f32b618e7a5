using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcRailingType
	/// </summary>
	public class IfcRailingType : IfcBuiltElementType
	{
		#region Accessors

		/// <summary>
		/// Identifies the predefined types of a railing element from which the type required may be set.
		/// </summary>
		public IfcRailingTypeEnum PredefinedType
		{
			get
			{
				// Accepts a string name or a boxed enum value.
				object val = this.Attributes["PredefinedType"];
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcRailingTypeEnum), val))
					return (IfcRailingTypeEnum)Enum.Parse(typeof(IfcRailingTypeEnum),(string)val);
				else if (val is IfcRailingTypeEnum)
					return (IfcRailingTypeEnum)val;
				// Fallback for unset or unparsable values; it looks the same as an explicit
				// BALUSTRADE.
				return IfcRailingTypeEnum.BALUSTRADE;
			}
			set
			{
				this.SetAttribute<IfcRailingTypeEnum>("PredefinedType", value);
			}
		}

		#endregion
	}
}
