using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcRailway
	/// </summary>
	public class IfcRailway : IfcFacility
	{
		#region Accessors

		/// <summary>
		/// Identifies the predefined types of a railway from which the type required may be set.
		/// </summary>
		/// <remarks>
		/// From IFC release 4 onwards, this attribute has been moved up from RailwayTypeEnum to RailwayEnum, as all instances of railway type shall assign their Enumeration value to the instance of a IfcRailwayType.
		/// </remarks>
		public IfcRailwayTypeEnum? PredefinedType
		{
			get
			{
				// The value may come from a row as a string or from the setter as a boxed enum.
				object val = this.Attributes["PredefinedType"];
				// Unrecognised names fall through instead of throwing.
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcRailwayTypeEnum), val))
					return (IfcRailwayTypeEnum)Enum.Parse(typeof(IfcRailwayTypeEnum),(string)val);
				else if (val is IfcRailwayTypeEnum)
					return (IfcRailwayTypeEnum)val;
				// Null covers unset, empty and unknown values alike.
				return null;
			}
			set
			{
				this.SetAttribute<IfcRailwayTypeEnum?>("PredefinedType", value);
			}
		}

		#endregion
	}
}
