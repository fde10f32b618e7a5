using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcRail
	/// </summary>
	public class IfcRail : IfcBuiltElement
	{
		#region Accessors

		/// <summary>
		/// Identifies the predefined types of a rail element from which the type required may be set.
		/// </summary>
		/// <remarks>
		/// From IFC release 4 onwards, this attribute has been moved up from RailTypeEnum to RailEnum, as all instances of rail type shall assign their Enumeration value to the instance of a IfcRailType.
		/// </remarks>
		public IfcRailTypeEnum? PredefinedType
		{
			get
			{
				// The value may be a string name from the row or a boxed enum from the setter.
				object val = this.Attributes["PredefinedType"];
				// Case-sensitive name match; any other string yields null.
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcRailTypeEnum), val))
					return (IfcRailTypeEnum)Enum.Parse(typeof(IfcRailTypeEnum),(string)val);
				else if (val is IfcRailTypeEnum)
					return (IfcRailTypeEnum)val;
				// Null covers an unset, empty or unknown value.
				return null;
			}
			set
			{
				this.SetAttribute<IfcRailTypeEnum?>("PredefinedType", value);
			}
		}

		#endregion
	}
}
