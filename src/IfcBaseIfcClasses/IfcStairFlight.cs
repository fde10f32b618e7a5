/*
 * Describes a stair flight by riser and tread counts, riser height, tread length and predefined
 * type, all kept in Attributes.
 */
using System;
using System.Data.Common;
using System.Reflection;

namespace Ifc.Base.IfcClasses {
	public class IfcStairFlight : IfcBuiltElement {
		/// <summary>
		/// The counts are unboxed as int?, so a stored long or double throws InvalidCastException
		/// instead of converting.
		/// </summary>
		public IfcInteger NumberOfRisers { get => (IfcInteger)(int?)(Attributes[@"NumberOfRisers"]); set => SetAttribute(@"NumberOfRisers", (int?)value); }
		public IfcInteger NumberOfTreads { get => (IfcInteger)(int?)(Attributes[@"NumberOfTreads"]); set => SetAttribute(@"NumberOfTreads", (int?)value); }
		/// <summary>
		/// Lengths are unboxed as double? and then converted to IfcPositiveLengthMeasure.
		/// </summary>
		public IfcPositiveLengthMeasure RiserHeight { get => (IfcPositiveLengthMeasure)(double?)(Attributes[@"RiserHeight"]); set => SetAttribute(@"RiserHeight", (double?)value); }
		public IfcPositiveLengthMeasure TreadLength { get => (IfcPositiveLengthMeasure)(double?)(Attributes[@"TreadLength"]); set => SetAttribute(@"TreadLength", (double?)value); }
		public IfcStairFlightTypeEnum? PredefinedType {
			get {
						object raw = Attributes[@"PredefinedType"];
						// Unmatched names, including lower-case ones, give null.
						if (raw is string && !string.IsNullOrEmpty((string)raw) && Enum.IsDefined(typeof(IfcStairFlightTypeEnum),raw)) return (IfcStairFlightTypeEnum)Enum.Parse(typeof(IfcStairFlightTypeEnum),(string)raw);
						if (raw is IfcStairFlightTypeEnum) return (IfcStairFlightTypeEnum)raw;
						return null;
				} set {
						SetAttribute(@"PredefinedType", value);
				}
			}
	}
}
