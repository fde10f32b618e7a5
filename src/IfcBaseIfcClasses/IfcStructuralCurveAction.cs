/*
 * Adds two enum attributes to curve actions, both kept in the generic attribute map and parsed on
 * every read.
 */
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public class IfcStructuralCurveAction : IfcStructuralAction
	{
		public IfcProjectedOrTrueLengthEnum? ProjectedOrTrue
		{
			get
			{
				// Unlike the other enum getters, an unset or unrecognised value yields null here
				// instead of a default member.
				object obj = base.Attributes["ProjectedOrTrue"];
				if (obj is string && !string.IsNullOrEmpty((string)obj) && System.Enum.IsDefined(typeof(IfcProjectedOrTrueLengthEnum), obj))
				{
					return (IfcProjectedOrTrueLengthEnum)System.Enum.Parse(typeof(IfcProjectedOrTrueLengthEnum), (string)obj);
				}
				if (obj is IfcProjectedOrTrueLengthEnum)
				{
					return (IfcProjectedOrTrueLengthEnum)obj;
				}
				return null;
			}
			set
			{
				this.SetAttribute<IfcProjectedOrTrueLengthEnum?>("ProjectedOrTrue", value);
			}
		}

		public IfcStructuralCurveActivityTypeEnum PredefinedType
		{
			get
			{
				object obj = base.Attributes["PredefinedType"];
				// Falls back to CONST when the stored value is neither an exact member name nor a
				// typed value; for example, a lower-case "const" string reads as CONST by
				// fallback, not by parsing.
				if (obj is string && !string.IsNullOrEmpty((string)obj) && System.Enum.IsDefined(typeof(IfcStructuralCurveActivityTypeEnum), obj))
				{
					return (IfcStructuralCurveActivityTypeEnum)System.Enum.Parse(typeof(IfcStructuralCurveActivityTypeEnum), (string)obj);
				}
				if (obj is IfcStructuralCurveActivityTypeEnum)
				{
					return (IfcStructuralCurveActivityTypeEnum)obj;
				}
				return IfcStructuralCurveActivityTypeEnum.CONST;
			}
			set
			{
				this.SetAttribute<IfcStructuralCurveActivityTypeEnum>("PredefinedType", value);
			}
		}
	}
}
