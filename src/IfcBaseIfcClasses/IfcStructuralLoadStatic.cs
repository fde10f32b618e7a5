namespace Ifc.Base.IfcClasses
{
    using Ifc.Base;
    public abstract partial class IfcStructuralLoadStatic: IfcStructuralLoadOrResult
    {
    }
}
