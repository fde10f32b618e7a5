/*
 * Reads and writes two enum attributes of a surface action in the Attributes table. Each getter
 * parses a stored name and falls back when the stored value cannot be used.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    /*
        IfcStructuralSurfaceAction exposes the following attributes:
        ProjectedOrTrue	 - 	IfcProjectedOrTrueLengthEnum (System.Nullable<System.Int32>)
        PredefinedType	  - 	IfcStructuralSurfaceActivityTypeEnum (System.Int32)
    */
    public partial class IfcStructuralSurfaceAction: IfcStructuralAction
    {
        public IfcProjectedOrTrueLengthEnum? ProjectedOrTrue
        {
            get {
                object val = Attributes["ProjectedOrTrue"];
                // This property is nullable. A stored name that exactly matches a member is
                // parsed, and a typed value passes through. Anything else, including null or an
                // empty string, returns null rather than a default member.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcProjectedOrTrueLengthEnum), val)) return (IfcProjectedOrTrueLengthEnum?)Enum.Parse(typeof(IfcProjectedOrTrueLengthEnum), (string)val);
                if (val is IfcProjectedOrTrueLengthEnum) return (IfcProjectedOrTrueLengthEnum?)val;
                else return null;
            }
            set { SetAttribute("ProjectedOrTrue", value); }
        }
        public IfcStructuralSurfaceActivityTypeEnum PredefinedType
        {
            get {
                object val = Attributes["PredefinedType"];
                // Same steps as above, but an unusable value gives BILINEAR, so callers cannot
                // tell a missing attribute from an explicit BILINEAR.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcStructuralSurfaceActivityTypeEnum), val)) return (IfcStructuralSurfaceActivityTypeEnum)Enum.Parse(typeof(IfcStructuralSurfaceActivityTypeEnum), (string)val);
                if (val is IfcStructuralSurfaceActivityTypeEnum) return (IfcStructuralSurfaceActivityTypeEnum)val;
                else return IfcStructuralSurfaceActivityTypeEnum.BILINEAR;
            }
            set { SetAttribute("PredefinedType", value); }
        }
    }
}
