/*
 * Exposes the predefined type of curve reactions, parsed from the attribute map on each read.
 */
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public class IfcStructuralCurveReaction : IfcStructuralReaction
	{
		public IfcStructuralCurveActivityTypeEnum PredefinedType
		{
			get
			{
				object obj = base.Attributes["PredefinedType"];
				// Only an exact member name or typed value is honoured; otherwise the getter
				// reports CONST, as IfcStructuralCurveAction does.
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
