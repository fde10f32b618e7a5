/*
 * Exposes a surface member's predefined type and thickness from the Attributes table. The type is
 * parsed from a stored name or returned when already typed, and the thickness is kept as a
 * nullable double.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    /*
        IfcStructuralSurfaceMember exposes the following attributes:
        PredefinedType	  - 	IfcStructuralSurfaceMemberTypeEnum (System.Int32)
        Thickness		   - 	System.Nullable<IfcPositiveLengthMeasure>
    */
    public partial class IfcStructuralSurfaceMember: IfcStructuralMember
    {
        public IfcStructuralSurfaceMemberTypeEnum PredefinedType
        {
            get {
                object val = Attributes["PredefinedType"];
                // Example: a stored string that differs from a member name only in letter case
                // fails Enum.IsDefined and so falls back to BENDING_ELEMENT.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcStructuralSurfaceMemberTypeEnum), val)) return (IfcStructuralSurfaceMemberTypeEnum)Enum.Parse(typeof(IfcStructuralSurfaceMemberTypeEnum), (string)val);
                if (val is IfcStructuralSurfaceMemberTypeEnum) return (IfcStructuralSurfaceMemberTypeEnum)val;
                else return IfcStructuralSurfaceMemberTypeEnum.BENDING_ELEMENT;
            }
            set { SetAttribute("PredefinedType", value); }
        }
        public IfcPositiveLengthMeasure Thickness
        {
            get { return (IfcPositiveLengthMeasure)(double?)Attributes["Thickness"];  }
            set { SetAttribute("Thickness", (double?)value );	}
        }
    }
}
