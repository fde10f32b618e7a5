namespace Ifc.Base.IfcClasses
{
    using Ifc.Base;
    public partial class IfcStructuralPointReaction: IfcStructuralReaction
    {
    }
}
