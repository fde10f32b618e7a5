/*
 * Exposes one enum attribute of a surface reaction, stored in Attributes under PredefinedType.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    /*
        IfcStructuralSurfaceReaction exposes the following attributes:
        PredefinedType	  - 	IfcStructuralSurfaceActivityTypeEnum (System.Int32)
    */
    public partial class IfcStructuralSurfaceReaction: IfcStructuralReaction
    {
        public IfcStructuralSurfaceActivityTypeEnum PredefinedType
        {
            get {
                object val = Attributes["PredefinedType"];
                // Parsing needs an exact member name, and a typed enum value passes straight
                // through. Null, an empty string or any other value returns BILINEAR, the same
                // fallback that IfcStructuralSurfaceAction uses.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcStructuralSurfaceActivityTypeEnum), val)) return (IfcStructuralSurfaceActivityTypeEnum)Enum.Parse(typeof(IfcStructuralSurfaceActivityTypeEnum), (string)val);
                if (val is IfcStructuralSurfaceActivityTypeEnum) return (IfcStructuralSurfaceActivityTypeEnum)val;
                else return IfcStructuralSurfaceActivityTypeEnum.BILINEAR;
            }
            set { SetAttribute("PredefinedType", value); }
        }
    }
}
