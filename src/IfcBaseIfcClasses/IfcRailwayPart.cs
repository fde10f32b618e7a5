using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcRailwayPart
	/// </summary>
	public class IfcRailwayPart : IfcFacilityPart
	{
		#region Accessors

		/// <summary>
		/// Identifies the predefined types of a railway part from which the type required may be set.
		/// </summary>
		/// <remarks>
		/// From IFC release 4 onwards, this attribute has been moved up from RailwayPartTypeEnum to RailwayPartEnum, as all instances of railway part type shall assign their Enumeration value to the instance of a IfcRailwayPartType.
		/// </remarks>
		public IfcRailwayPartTypeEnum? PredefinedType
		{
			get
			{
				// Stored either as a name string or as a boxed enum.
				object val = this.Attributes["PredefinedType"];
				// Names must match exactly, case included; otherwise the getter returns null.
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcRailwayPartTypeEnum), val))
					return (IfcRailwayPartTypeEnum)Enum.Parse(typeof(IfcRailwayPartTypeEnum),(string)val);
				else if (val is IfcRailwayPartTypeEnum)
					return (IfcRailwayPartTypeEnum)val;
				// Null means unset or unrecognised; the two cases are not distinguished.
				return null;
			}
			set
			{
				this.SetAttribute<IfcRailwayPartTypeEnum?>("PredefinedType", value);
			}
		}

		#endregion
	}
}
